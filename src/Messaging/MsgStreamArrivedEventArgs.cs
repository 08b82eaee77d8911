using System;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Event data carrying the arrived stream, positioned at its payload; it is released after the listener returns.
    /// </summary>
    public class MsgStreamArrivedEventArgs : EventArgs
    {
        public MsgStreamArrivedEventArgs(Talrotro.Util.InMsgStream msgStream)
        {
            MsgStream = msgStream;
        }

        public Talrotro.Util.InMsgStream MsgStream { get; private set; }
    }
}
