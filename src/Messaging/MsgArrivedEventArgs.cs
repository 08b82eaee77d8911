using System;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Event data carrying the arrived message.
    /// </summary>
    public class MsgArrivedEventArgs : EventArgs
    {
        public MsgArrivedEventArgs(IMsg msg)
        {
            Msg = msg;
        }

        public IMsg Msg { get; private set; }
    }
}
