/*
 * Passes raw frames between the application and the base endpoint. AllocateOutMsgStream hands out
 * a new frame to fill and SendMsg sends it. Each arriving frame goes unparsed to the listener, as
 * do status changes.
 */
using Talrotro.Util;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Endpoint that sends and receives frames the application fills and reads itself.
    /// </summary>
    internal class MsgStreamEndPoint : EndPoint, IMsgStreamEndPoint
    {
        public MsgStreamEndPoint(Channel channel)
            : base(channel, EndPointType.MsgStreamEndPoint)
        {
        }

        public IMsgStreamEndPointEventListener EventListener
        {
            set { _listener = value; }
        }

        public OutMsgStream AllocateOutMsgStream()
        {
            return NewFrame();
        }

        /// <summary>
        /// Sends a stream from AllocateOutMsgStream and releases it.
        /// </summary>
        public void SendMsg(OutMsgStream msgStream)
        {
            Send(msgStream);
        }

        internal override void OnFrame(InMsgStream frame)
        {
            // The listener is read once into a local, so a concurrent change of EventListener
            // cannot make the check and the call see different values. With no listener, the frame
            // goes unread.
            IMsgStreamEndPointEventListener listener = _listener;
            if (listener != null)
            {
                listener.OnMsgStreamArrived(this, new MsgStreamArrivedEventArgs(frame));
            }
        }

        internal override void OnStatusChanged(EndPointStatus status)
        {
            IMsgStreamEndPointEventListener listener = _listener;
            if (listener != null)
            {
                listener.OnEndPointStatusChanged(this, new EndPointStatusChangedEventArgs(status));
            }
        }

        /// <summary>
        /// Volatile so that a listener set on one thread is seen by the thread that delivers frames
        /// and status changes.
        /// </summary>
        private volatile IMsgStreamEndPointEventListener _listener;
    }
}
