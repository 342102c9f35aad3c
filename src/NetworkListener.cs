using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// Listens to a lobby client (PhotonLobbyClient.RegisterListener): it is told when the client has
/// joined its room and when it disconnects, and is handed each event. The listeners attached to it
/// are made by type; those that are network listeners themselves hear the same.
/// </summary>
internal abstract class NetworkListener : EventListener
{
    readonly List<IEventSubscriber> _listeners = new List<IEventSubscriber>();

    public TListener AttachListener<TListener, T>(Action<T> callback) where TListener : IValueListener<T>
    {
        TListener listener = Activator.CreateInstance<TListener>();
        listener.Listen(callback);
        _listeners.Add(listener);
        return listener;
    }

    public void DetachListener(IEventSubscriber listener)
    {
        _listeners.Remove(listener);
    }

    public void DetachAllListeners()
    {
        _listeners.Clear();
    }

    public virtual void ConnectToRoom()
    {
        foreach (NetworkListener listener in AttachedNetworkListeners())
            listener.ConnectToRoom();
    }

    public virtual void DisconnectFromRoom()
    {
        foreach (NetworkListener listener in AttachedNetworkListeners())
            listener.DisconnectFromRoom();
    }

    public virtual void onPhotonEvent(EventData photonEvent)
    {
        foreach (NetworkListener listener in AttachedNetworkListeners())
            listener.onPhotonEvent(photonEvent);
    }

    List<NetworkListener> AttachedNetworkListeners()
    {
        List<NetworkListener> networkListeners = new List<NetworkListener>();
        foreach (IEventSubscriber listener in _listeners)
            if (listener is NetworkListener)
                networkListeners.Add((NetworkListener)listener);
        return networkListeners;
    }
}
