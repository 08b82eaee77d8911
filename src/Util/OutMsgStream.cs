using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Talrotro.Util
{
    /// <summary>Writes one frame into pooled buffers: a four-byte payload length, the payload, and
    /// <see cref="CONST.MSG_TAIL"/>.</summary>
    public class OutMsgStream
    {
        /// <summary>Number of streams made.</summary>
        public static int g_new;

        /// <summary>Number of streams released.</summary>
        public static int g_rel;

        /// <summary>Constructs an empty frame.</summary>
        public OutMsgStream()
        {
            Interlocked.Increment(ref g_new);
            // room for the payload length, filled in by Complete
            Write(0);
        }

        /// <summary>Writes a 32-bit integer.</summary>
        public void Write(int value)
        {
            CheckOpen();
            WriteRaw(BitConverter.GetBytes(value), 0, 4);
        }

        /// <summary>Writes a boolean as one byte.</summary>
        public void Write(bool value)
        {
            CheckOpen();
            WriteRaw(new byte[] { (byte)(value ? 1 : 0) }, 0, 1);
        }

        /// <summary>Writes a string as its UTF-8 byte count (-1 for null) and bytes.</summary>
        public void Write(string value)
        {
            Write(value == null ? null : Encoding.UTF8.GetBytes(value));
        }

        /// <summary>Writes a byte array as its length (-1 for null) and bytes.</summary>
        public void Write(byte[] value)
        {
            if (value == null)
            {
                Write(-1);
                return;
            }
            Write(value.Length);
            WriteRaw(value, 0, value.Length);
        }

        /// <summary>Ends the frame with its length and tail; nothing can be written after.</summary>
        public void Complete()
        {
            if (_completed)
            {
                return;
            }
            byte[] length = BitConverter.GetBytes(Length - 4);
            WriteRaw(BitConverter.GetBytes(CONST.MSG_TAIL), 0, 4);
            IBuffer first = _buffers[0];
            System.Buffer.BlockCopy(length, 0, first.buf, first.offset, 4);
            _completed = true;
        }

        /// <summary>Gets the number of bytes written so far.</summary>
        public int Length { get; private set; }

        /// <summary>Gets the buffers holding the frame, each filled up to its data_size.</summary>
        public IList<IBuffer> Buffers
        {
            get { return _buffers; }
        }

        /// <summary>Returns the buffers to the pool.</summary>
        public void Release()
        {
            if (ReleaseBuffers(_buffers, ref _released))
            {
                Interlocked.Increment(ref g_rel);
            }
        }

        private void CheckOpen()
        {
            if (_completed || _released == 1)
            {
                throw new InvalidOperationException("The frame is closed");
            }
        }

        private void WriteRaw(byte[] data, int offset, int count)
        {
            CopyToBuffers(_buffers, data, offset, count);
            Length += count;
        }

        /// <summary>Appends bytes to a list of pooled buffers, taking new buffers as the last fills.</summary>
        internal static void CopyToBuffers(List<IBuffer> buffers, byte[] data, int offset, int count)
        {
            while (count > 0)
            {
                IBuffer buf = buffers.Count > 0 ? buffers[buffers.Count - 1] : null;
                if (buf == null || buf.data_size == buf.size)
                {
                    buf = BufferPool.Get();
                    buffers.Add(buf);
                }
                int n = Math.Min(count, buf.size - buf.data_size);
                System.Buffer.BlockCopy(data, offset, buf.buf, buf.offset + buf.data_size, n);
                buf.data_size += n;
                offset += n;
                count -= n;
            }
        }

        /// <summary>Releases the buffers once; returns false when they were released already.</summary>
        internal static bool ReleaseBuffers(List<IBuffer> buffers, ref int released)
        {
            if (Interlocked.Exchange(ref released, 1) == 1)
            {
                return false;
            }
            foreach (IBuffer buf in buffers)
            {
                buf.Release();
            }
            buffers.Clear();
            return true;
        }

        private readonly List<IBuffer> _buffers = new List<IBuffer>();
        private bool _completed;
        private int _released;
    }
}
