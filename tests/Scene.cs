using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using NetworkEvents;
using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC.Extensions.Context;
using Svelto.Ticker;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene on the stand-in player loop, and ends with no server.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected const float Frame = 0.02f;

    protected SceneTest()
    {
        PlayerLoop.Reset();
    }

    public virtual void Dispose()
    {
        ServiceRequestBase.sendOperation = null;
        PhotonServer.Reset();
        PlayerLoop.Reset();
    }

    /// <summary>
    /// The node root as MainSimulation.BindTypes makes it: on the ticker first, so it is ticked
    /// before the engines.
    /// </summary>
    protected static UnityEnginesRoot NodeRoot(UnityTicker ticker)
    {
        var nodeEngines = new Svelto.ES.EnginesRoot();
        ticker.Add(nodeEngines);
        return new UnityEnginesRoot(nodeEngines);
    }

    protected static PowerBar BuildPowerBar(UnityEnginesRoot nodeRoot, float power)
    {
        var gameObject = new GameObject("power");
        PowerBar powerBar = gameObject.AddComponent<PowerBar>();
        powerBar.powerValue = power;
        powerBar.notEnoughPowerWarning = new GameObject("warning");
        gameObject.AddComponent<PowerBarNodeHolder>();
        nodeRoot.BuildEntity(99, gameObject);
        return powerBar;
    }

    /// <summary>
    /// The exceptions logged while run ran: the player loop logs what a script's Update throws.
    /// </summary>
    protected static List<string> ExceptionsLogged(Action run)
    {
        var logged = new List<string>();
        Application.LogCallback record = (text, stackTrace, type) =>
        {
            if (type == LogType.Exception)
                logged.Add(text);
        };
        Application.logMessageReceived += record;
        try
        {
            run();
        }
        finally
        {
            Application.logMessageReceived -= record;
        }
        return logged;
    }
}

/// <summary>
/// Injects each script the game object factory builds into the container.
/// </summary>
internal sealed class Hierarchy : IUnityContextHierarchyChangedListener
{
    public ContextContainer container;

    public void OnMonobehaviourAdded(MonoBehaviour component)
    {
        container.Inject(component);
    }

    public void OnMonobehaviourRemoved(MonoBehaviour component)
    {
    }
}

/// <summary>
/// The game server's side of the network events: each event the program sends reaches the Photon
/// stand-in server, which keeps its code and data.
/// </summary>
internal sealed class ServerEvents
{
    public readonly List<NetworkEvent> events = new List<NetworkEvent>();
    public readonly List<byte[]> data = new List<byte[]>();

    public ServerEvents()
    {
        ServiceRequestBase.sendOperation = (request, onResponse, onError) => onResponse(PhotonServer.Answer(request));
        PhotonServer.Handle(OperationCode.RaiseEvent, request =>
        {
            events.Add((NetworkEvent)(byte)request.Parameters[ParameterCode.Code]);
            data.Add((byte[])request.Parameters[ParameterCode.Data]);
            return new OperationResponse();
        });
    }
}
