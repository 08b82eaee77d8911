using System;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Event data carrying bytes read by a raw connection. The buffer is reused for the next read,
    /// so the listener takes what it needs before it returns.
    /// </summary>
    public class DataArrivedEventArgs : EventArgs
    {
        public DataArrivedEventArgs(byte[] buffer, int offset, int count)
        {
            Buffer = buffer;
            Offset = offset;
            Count = count;
        }

        public byte[] Buffer { get; private set; }
        public int Offset { get; private set; }
        public int Count { get; private set; }
    }
}
