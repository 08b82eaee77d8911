using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Listens where a <see cref="ConnectionInfo"/> names and gives each accepted connection a
    /// service endpoint on every channel that has a listener.
    /// </summary>
    public class ConnectionServer : IConnectionAccepterEventListener, IDisposable
    {
        public ConnectionServer(ConnectionInfo connInfo)
        {
            _accepter = new ConnectionAccepter(connInfo.CreateAccepter());
            _accepter.EventListener = this;
        }

        /// <summary>
        /// Told of accepted and removed connections and of accept errors.
        /// </summary>
        public IConnectionServerEventListener EventListener
        {
            set { _listener = value; }
        }

        /// <summary>
        /// Gives each connection accepted from now on a service endpoint on the named channel (the
        /// empty name is the passthrough channel), with this listener and factory.
        /// </summary>
        public void SetEventListener(string channelName, IServiceEndPointEventListener listener, IServiceMsgFactory factory)
        {
            lock (_lock)
            {
                _channelListeners[channelName ?? string.Empty] = Tuple.Create(listener, factory);
            }
        }

        public void Start()
        {
            _accepter.Start();
        }

        /// <summary>
        /// Stops accepting and closes every connection.
        /// </summary>
        public void Dispose()
        {
            _accepter.Stop();
            List<Connection> connections;
            lock (_lock)
            {
                connections = new List<Connection>(_connections);
            }
            foreach (Connection connection in connections)
            {
                connection.Dispose();
            }
        }

        public void OnError(ConnectionAccepter accepter, Exception error)
        {
            Trace.WriteLine("[messaging] accept failed - " + error);
            IConnectionServerEventListener listener = _listener;
            if (listener != null)
            {
                listener.OnError(this, error);
            }
        }

        public void OnConnectionAccepted(ConnectionAccepter accepter, IConnection connection)
        {
            var accepted = (Connection)connection;
            lock (_lock)
            {
                foreach (var entry in _channelListeners)
                {
                    IServiceEndPoint endPoint = accepted.CreateChannel(entry.Key).CreateServiceEndPoint(entry.Value.Item2);
                    endPoint.EventListener = entry.Value.Item1;
                }
                _connections.Add(accepted);
            }
            accepted.Closed += OnConnectionClosed;

            IConnectionServerEventListener listener = _listener;
            if (listener != null)
            {
                listener.OnConnectionAccepted(this, accepted);
            }
            accepted.Start();
        }

        private void OnConnectionClosed(Connection connection)
        {
            lock (_lock)
            {
                _connections.Remove(connection);
            }
            IConnectionServerEventListener listener = _listener;
            if (listener != null)
            {
                listener.OnConnectionRemoved(this, connection);
            }
        }

        private readonly ConnectionAccepter _accepter;
        private readonly object _lock = new object();
        private readonly Dictionary<string, Tuple<IServiceEndPointEventListener, IServiceMsgFactory>> _channelListeners
            = new Dictionary<string, Tuple<IServiceEndPointEventListener, IServiceMsgFactory>>();
        private readonly List<Connection> _connections = new List<Connection>();
        private volatile IConnectionServerEventListener _listener;
    }
}
