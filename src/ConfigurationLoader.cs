using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Fetches loading-stage sequence data on startup and, when the world switches, reports loading
/// progress built from recorded per-stage times.
/// </summary>
sealed class ConfigurationLoader : IWaitForFrameworkInitialization
{
    private int _curLoadingSeqId, _totalLoadingSeqCount;
    private Dictionary<int, uint> _loadingTimeMapping;

    private ITargetLookup _configStore;
    private IServiceRequestFactory _requestFactory;
    private VisibilityUtility _frameworkEvents;

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        _curLoadingSeqId = 0;
        _totalLoadingSeqCount = 0;
        _loadingTimeMapping = new Dictionary<int, uint>();

        DoGetLoadingStageData();

        // The iterator is created here, but its body does not run until the event consumer
        // enumerates it.
        FrameworkEvents.OnWorldIsSwitching.Add(ReportLoadingTime());
    }

    [Inject]
    internal ITargetLookup ConfigStore
    {
        private get { return _configStore; }
        set { _configStore = value; }
    }

    [Inject]
    internal IServiceRequestFactory RequestFactory
    {
        private get { return _requestFactory; }
        set { _requestFactory = value; }
    }

    [Inject]
    internal VisibilityUtility FrameworkEvents
    {
        private get { return _frameworkEvents; }
        set { _frameworkEvents = value; }
    }

    private void DoGetLoadingStageData()
    {
        // Request loading stages data
        LoadingStageDataRequest service = RequestFactory.Create<LoadingStageDataRequest>();
        service.Initialize();
        service.SetAnswer(
            new ServiceAnswer<LoadingStageDataAnswer>(
            answer =>
            {                    
                _curLoadingSeqId = answer.currSeqId;
                _totalLoadingSeqCount = answer.totalSeqCount;
                ConfigStore.SetCurLoadingSeqId(answer.currSeqId);
            },
            err =>
            {
                ErrorReporter.ReportError("DoGetLoadingStageData", "Failed to Fetch Loading Stage Data", null, null);
                Utility.Console.LogWarning("Failed to Fetch Loading Stage Data");
            }));

        service.Execute();
    }

    /// <summary>
    /// A repeated seqId overwrites the earlier time instead of adding a second entry.
    /// </summary>
    public void RecordLoadingTime(int seqId, uint unityMillSecs)
    {
        _loadingTimeMapping[seqId] = unityMillSecs;
    }

    private IEnumerator ReportLoadingTime()
    {
        // Nothing is reported, not even the null yield, until the map load has completed.
        if (ConfigStore.IsMapLoadCompleted())
        {
            var sortedLoadingMapping = new SortedList<int, uint>(new IntAscendingComparer());

            using (Dictionary<int, uint>.Enumerator loadingTimeEnumerator = _loadingTimeMapping.GetEnumerator())
            {
                while(loadingTimeEnumerator.MoveNext())
                {
                    var kvp = loadingTimeEnumerator.Current;

                    // SortedList.Add throws on duplicate keys, which cannot occur here because the
                    // keys come from a Dictionary.
                    sortedLoadingMapping.Add(kvp.Key, kvp.Value);
                }
            }

            // Get current sequence Id and time slower than it
            int curSeqId = ConfigStore.GetCurLoadingSeqId();

            // IndexOfKey returns -1 when the current sequence id was never recorded, which gives a
            // count of 0 on the next line.
            int currentSeqIdSequenceNumber                  = sortedLoadingMapping.IndexOfKey(curSeqId);
            int lowerTimeCountCalculatedFromCurrentSeqId    = currentSeqIdSequenceNumber + 1;

            // With a single recorded entry the divisor is kept at 1, so the ratio stays finite.
            float ratioOfUnfinishedLoadingProgress          = 1f - (float)(currentSeqIdSequenceNumber) / Mathf.Max(_loadingTimeMapping.Count - 1, 1);
            // For example, with 4 entries and the current id at index 1, this is 2/4 = 0.5, giving
            // a tens value of 5 and a units value of 0.
            float finishedLoadingRatio                      = (float)lowerTimeCountCalculatedFromCurrentSeqId / _loadingTimeMapping.Count;

            int percentage                                  = Mathf.RoundToInt(finishedLoadingRatio * 100);
            int percentageModulo10                          = percentage % 10;    //percent units

            int timePercentCalculatedFromCurrentSeqId       = Mathf.RoundToInt(finishedLoadingRatio * 10);   //percent tens
            // The tens value is forced into 1..10, so a report never shows zero tens.
            timePercentCalculatedFromCurrentSeqId           = Mathf.Clamp(timePercentCalculatedFromCurrentSeqId, 1, 10);
            percentageModulo10                              = Mathf.Clamp(percentageModulo10, 0, 10);

            // Sending only happens while the current stage is within the count returned by the
            // server.
            if ((_curLoadingSeqId + 1) <= _totalLoadingSeqCount)
            {
                FpsMemLagMonitor.SendUserLoadingProgress(_curLoadingSeqId,
                                                         timePercentCalculatedFromCurrentSeqId,
                                                         (10 - percentageModulo10),
                                                         percentageModulo10);
                FpsMemLagMonitor.AppendEntityCounter((_curLoadingSeqId + 1), lowerTimeCountCalculatedFromCurrentSeqId);
                FpsMemLagMonitor.AppendProgressRatio((_curLoadingSeqId + 1), ratioOfUnfinishedLoadingProgress);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Subtraction can overflow for ints of opposite sign far apart; the comparison is correct only
    /// for ordinary sequence ids.
    /// </summary>
    private sealed class IntAscendingComparer : IComparer<int>
    {
        public int Compare(int x, int y)
        {
            return x - y;
        }
    }
}
