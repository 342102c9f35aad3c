using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using NetworkEvents;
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
