using System;
using ExitGames.Client.Photon;

namespace SocialServiceLayer.Photon
{
    /// <summary>
    /// Takes the events of one code: OnEventReceived reads each and Dispatch hands the result to
    /// the subscribers (Listen or Subscribe).
    /// </summary>
    internal abstract class PhotonEventListener<T> : NetworkListener, IValueListener<T>
    {
        Action<T> _subscribers;

        public abstract SocialEventCode EventCode();

        protected abstract void OnEventReceived(EventData eventData);

        public void Listen(Action<T> callback)
        {
            Subscribe(callback);
        }

        protected void Subscribe(Action<T> callback)
        {
            _subscribers += callback;
        }

        protected void Dispatch(T data)
        {
            if (_subscribers != null)
                _subscribers(data);
        }

        public override void onPhotonEvent(EventData photonEvent)
        {
            if (photonEvent.Code == (byte)EventCode())
                OnEventReceived(photonEvent);
            base.onPhotonEvent(photonEvent);
        }
    }
}
