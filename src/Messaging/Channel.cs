/*
 * Binds a name on one connection to its endpoints, one per EndPointType in a locked map. Outgoing
 * frames get the channel name and type as a header from Connection.CreateFrame and are written
 * through the owning connection. Incoming frames arrive through Deliver, which finds the endpoint
 * by type. Status changes go out to every endpoint. The lock is released before any endpoint
 * callback runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Talrotro.Util;

namespace Talrotro.Messaging
{
    /// <summary>
    /// A named channel of a <see cref="Connection"/>; it holds at most one endpoint of each kind.
    /// </summary>
    internal class Channel : IChannel
    {
        public Channel(Connection connection, string name)
        {
            _connection = connection;
            Name = name;
        }

        public string Name { get; private set; }

        public bool IsConnected
        {
            get { return _connection.IsConnected; }
        }

        public IConnection Connection
        {
            get { return _connection; }
        }

        public IMsgStreamEndPoint CreateMsgStreamEndPoint()
        {
            // Each create goes through Add, so asking twice for the same kind replaces the first
            // endpoint in the map, and frames of that kind then reach only the new one.
            return Add(new MsgStreamEndPoint(this));
        }

        public IMsgEndPoint CreateMsgEndPoint(IMsgFactory msgFactory)
        {
            return Add(new MsgEndPoint(this, msgFactory));
        }

        public IServiceMsgEndPoint CreateServiceMsgEndPoint(IServiceMsgFactory serviceMsgFactory)
        {
            return Add(new ServiceMsgEndPoint(this, serviceMsgFactory));
        }

        public IServiceEndPoint CreateServiceEndPoint(IServiceMsgFactory serviceMsgFactory)
        {
            return Add(new ServiceEndPoint(this, serviceMsgFactory));
        }

        /// <summary>
        /// Starts a frame for this channel's endpoint of the given kind.
        /// </summary>
        internal OutMsgStream NewFrame(EndPointType type)
        {
            // Qualified as Messaging.Connection because inside this class the Connection property,
            // of type IConnection, would hide the class and its static CreateFrame.
            return Messaging.Connection.CreateFrame(Name, type);
        }

        internal void Write(OutMsgStream frame)
        {
            _connection.Write(frame);
        }

        /// <returns>false when the channel has no endpoint of this kind</returns>
        internal bool Deliver(EndPointType type, InMsgStream frame)
        {
            EndPoint endPoint;
            lock (_endPoints)
            {
                // Only the lookup is locked; OnFrame runs outside the lock, so a slow endpoint
                // does not hold up Add or other deliveries.
                _endPoints.TryGetValue(type, out endPoint);
            }
            if (endPoint == null)
            {
                // On false, Connection.Route traces the frame as dropped.
                return false;
            }
            endPoint.OnFrame(frame);
            return true;
        }

        internal void OnStatusChanged(EndPointStatus status)
        {
            List<EndPoint> endPoints;
            lock (_endPoints)
            {
                // Endpoints are called from a copy, so the lock is not held during the callbacks
                // and an endpoint added meanwhile cannot break the enumeration.
                endPoints = new List<EndPoint>(_endPoints.Values);
            }
            foreach (EndPoint endPoint in endPoints)
            {
                try
                {
                    endPoint.OnStatusChanged(status);
                }
                catch (Exception ex)
                {
                    // A failing endpoint is only traced, so the remaining endpoints are still told
                    // of the status.
                    Trace.WriteLine("[messaging] status listener failed - " + ex);
                }
            }
        }

        private T Add<T>(T endPoint) where T : EndPoint
        {
            lock (_endPoints)
            {
                _endPoints[endPoint.Type] = endPoint;
            }
            return endPoint;
        }

        private readonly Connection _connection;
        private readonly Dictionary<EndPointType, EndPoint> _endPoints = new Dictionary<EndPointType, EndPoint>();
    }
}
