using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Ticker;

using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Samples the Bolt server ping every 10 seconds, notifies listeners and reports the session
/// average on shutdown.
/// </summary>
sealed class NetworkPingMonitor : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization, ITickable
{
    private DateTime _lastReportTime;
    private int _curTotalPing;
    private int _pingCounter;
    private Action<int> _onPingTimeMeasured;
    private IGameObjectFactory _gameObjectFactory;

    public NetworkPingMonitor()
    {
        _lastReportTime = DateTime.UtcNow;
    }

    /// <summary>
    /// Synchronized locks the instance, so listener changes from other threads do not race one
    /// another.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddPingListener(Action<int> callback)
    {
        _onPingTimeMeasured += callback;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemovePingListener(Action<int> callback)
    {
        _onPingTimeMeasured -= callback;
    }

    private void MeasurePingTime()
    {
        if (BoltNetwork.server != null)
        {
            // PingNetwork is in seconds; for example, 0.085 becomes 85 ms.
            int roundTripTime = (int) (BoltNetwork.server.PingNetwork * 1000);

            if (_onPingTimeMeasured != null)
            {
                _onPingTimeMeasured(roundTripTime);
            }

            _pingCounter++;
            _curTotalPing += roundTripTime;
        }
    }

    private float GetAveragePingTime()
    {
        // With no samples taken this is 0/0, which yields NaN, and NaN is what gets reported.
        return ((float)_curTotalPing / _pingCounter);
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        _gameObjectFactory.Build("PingTimeEventHandler");
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        FpsMemLagMonitor.ReportAveragePing(GetAveragePingTime());
    }

    #region Svelto
    [Inject]
    public IGameObjectFactory GameObjectFactory
    {
        private get { return _gameObjectFactory; }
        set
        {
            _gameObjectFactory = value;
        }
    }
    #endregion

    #region ITickable implementation

    public void Tick(float deltaSec)
    {
        // Measures at most once every 10 seconds; the timer resets even when no server is
        // connected.
        if ((DateTime.UtcNow - _lastReportTime).TotalSeconds > 10.0)
        {
            MeasurePingTime();
            _lastReportTime = DateTime.UtcNow;
        }
    }
    #endregion
}
