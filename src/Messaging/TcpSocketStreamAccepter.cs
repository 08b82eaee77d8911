/*
 * Listens on one TCP endpoint and accepts clients in a chain. Each completed accept starts the
 * next one before the new connection is wrapped in a TcpSocketStream and given to the listener.
 * Errors from accepting reach the listener only while the accepter is started.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Accepts TCP clients on the host and port that a <see cref="TcpSocketConnectionInfo"/> names.
    /// </summary>
    public class TcpSocketStreamAccepter : IStreamAccepter
    {
        public TcpSocketStreamAccepter(TcpSocketConnectionInfo info)
        {
            // A null or empty host binds to loopback; otherwise the first address that DNS returns
            // is used.
            IPAddress address = string.IsNullOrEmpty(info.Host) ? IPAddress.Loopback : Dns.GetHostAddresses(info.Host)[0];
            _listener = new TcpListener(address, info.Port);
            // A zero or negative backlog falls back to SocketOptionName.MaxConnections.
            _backlog = info.Backlog > 0 ? info.Backlog : (int)SocketOptionName.MaxConnections;
        }

        public IStreamAccepterEventListener EventListener
        {
            set { _eventListener = value; }
        }

        public void Start()
        {
            _stopped = false;
            _listener.Start(_backlog);
            AcceptNext();
        }

        public void Stop()
        {
            // The flag is set before the listener stops, so the accept that stopping aborts is not
            // reported as an error.
            _stopped = true;
            _listener.Stop();
        }

        private void AcceptNext()
        {
            try
            {
                _listener.BeginAcceptTcpClient(OnAccepted, null);
            }
            catch (Exception ex)
            {
                ReportError(ex);
            }
        }

        private void OnAccepted(IAsyncResult ar)
        {
            TcpClient client;
            try
            {
                client = _listener.EndAcceptTcpClient(ar);
            }
            catch (Exception ex)
            {
                ReportError(ex);
                // No new accept begins after a failed one, so the chain ends here.
                return;
            }
            // Starting the next accept before notifying keeps the listener accepting while the
            // handler runs.
            AcceptNext();

            client.NoDelay = true;
            IStreamAccepterEventListener listener = _eventListener;
            if (listener != null)
            {
                listener.OnStreamAccepted(this, new TcpSocketStream(client));
            }
        }

        private void ReportError(Exception error)
        {
            IStreamAccepterEventListener listener = _eventListener;
            if (!_stopped && listener != null)
            {
                listener.OnError(this, error);
            }
        }

        private readonly TcpListener _listener;
        private readonly int _backlog;
        private volatile IStreamAccepterEventListener _eventListener;
        /// <summary>
        /// Starts as true, so errors that occur before Start are not reported.
        /// </summary>
        private volatile bool _stopped = true;
    }
}
