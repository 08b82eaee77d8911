/*
 * Sends IMsg objects through the base endpoint and turns each arriving frame into an IMsg with
 * MsgFactory. It then passes that message, and any status change, to the single listener set
 * through EventListener.
 */
using Talrotro.Util;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Endpoint that sends messages and builds the arriving ones with its factory.
    /// </summary>
    internal class MsgEndPoint : EndPoint, IMsgEndPoint
    {
        public MsgEndPoint(Channel channel, IMsgFactory msgFactory)
            : base(channel, EndPointType.MsgEndPoint)
        {
            MsgFactory = msgFactory;
        }

        public IMsgFactory MsgFactory { get; set; }

        public IMsgEndPointEventListener EventListener
        {
            set { _listener = value; }
        }

        public void SendMsg(IMsg msg)
        {
            TraceMsg("send", msg);
            Send(msg.Serialize);
        }

        internal override void OnFrame(InMsgStream frame)
        {
            // MsgFactory is read for each frame, so a factory assigned through the setter applies
            // from the next frame on.
            IMsg msg = MsgFactory.CreateMsg(frame);
            TraceMsg("arrived", msg);
            // Copying the volatile field into a local means a listener cleared by another thread
            // between the check and the call cannot cause a null reference.
            IMsgEndPointEventListener listener = _listener;
            if (listener != null)
            {
                listener.OnMsgArrived(this, new MsgArrivedEventArgs(msg));
            }
        }

        internal override void OnStatusChanged(EndPointStatus status)
        {
            IMsgEndPointEventListener listener = _listener;
            if (listener != null)
            {
                listener.OnEndPointStatusChanged(this, new EndPointStatusChangedEventArgs(status));
            }
        }

        private volatile IMsgEndPointEventListener _listener;
    }
}
