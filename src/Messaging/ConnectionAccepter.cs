/*
 * Adapts a stream accepter to connections by registering as the accepter's listener. Each accepted
 * stream is wrapped in a Connection, which goes to this class's own listener along with any accept
 * error. With no listener set, the new connection is disposed at once. Start and Stop are passed
 * straight to the accepter.
 */
using System;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Turns the streams an <see cref="IStreamAccepter"/> accepts into connections. The
    /// connections are not started, so the listener can set up their channels first.
    /// </summary>
    public class ConnectionAccepter : IStreamAccepterEventListener
    {
        public ConnectionAccepter(IStreamAccepter accepter)
        {
            _accepter = accepter;
            // Registering here means accepted streams come in once Start runs, so EventListener
            // should be set before Start or those connections are disposed.
            _accepter.EventListener = this;
        }

        public IConnectionAccepterEventListener EventListener
        {
            set { _listener = value; }
        }

        public void Start()
        {
            _accepter.Start();
        }

        public void Stop()
        {
            _accepter.Stop();
        }

        public void OnError(IStreamAccepter accepter, Exception error)
        {
            // The volatile field is read once into a local, so a listener swapped between the null
            // check and the call cannot cause a null call.
            IConnectionAccepterEventListener listener = _listener;
            if (listener != null)
            {
                listener.OnError(this, error);
            }
        }

        public void OnStreamAccepted(IStreamAccepter accepter, IStream stream)
        {
            var connection = new Connection(stream);
            IConnectionAccepterEventListener listener = _listener;
            if (listener != null)
            {
                listener.OnConnectionAccepted(this, connection);
            }
            else
            {
                connection.Dispose();
            }
        }

        private readonly IStreamAccepter _accepter;
        private volatile IConnectionAccepterEventListener _listener;
    }
}
