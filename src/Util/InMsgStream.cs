using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

namespace Talrotro.Util
{
    /// <summary>Gathers one frame written by <see cref="OutMsgStream"/> into pooled buffers and
    /// reads its payload back.</summary>
    public class InMsgStream
    {
        /// <summary>Number of streams made.</summary>
        public static int g_new;

        /// <summary>Number of streams released.</summary>
        public static int g_rel;

        /// <summary>Constructs an empty stream that <see cref="Append"/> fills.</summary>
        public InMsgStream()
        {
            Interlocked.Increment(ref g_new);
        }

        /// <summary>Takes bytes of the frame as they arrive.</summary>
        /// <returns>The number of bytes taken; bytes past the end of the frame are left.</returns>
        /// <exception cref="InvalidDataException">The frame has a bad length or does not end with
        /// <see cref="CONST.MSG_TAIL"/>.</exception>
        public int Append(byte[] data, int offset, int count)
        {
            int taken = 0;
            while (taken < count && !IsComplete)
            {
                int want = (_received < 4 ? 4 : _frameSize) - _received;
                int n = Math.Min(want, count - taken);
                OutMsgStream.CopyToBuffers(_buffers, data, offset + taken, n);
                _received += n;
                taken += n;

                if (_received == 4)
                {
                    int payloadLength = ReadInt32();
                    if (payloadLength < 0)
                    {
                        throw new InvalidDataException("Bad frame length " + payloadLength);
                    }
                    _frameSize = payloadLength + 8;
                }
                else if (_received == _frameSize)
                {
                    int payloadEnd = _position;
                    _position = _frameSize - 4;
                    if (unchecked((uint)ReadInt32()) != CONST.MSG_TAIL)
                    {
                        throw new InvalidDataException("Bad frame tail");
                    }
                    _position = payloadEnd;
                    IsComplete = true;
                }
            }
            return taken;
        }

        /// <summary>Gets whether the whole frame has arrived.</summary>
        public bool IsComplete { get; private set; }

        /// <summary>Reads a 32-bit integer.</summary>
        public int ReadInt32()
        {
            return BitConverter.ToInt32(ReadRaw(4), 0);
        }

        /// <summary>Reads a boolean.</summary>
        public bool ReadBool()
        {
            return ReadRaw(1)[0] != 0;
        }

        /// <summary>Reads a string written by <see cref="OutMsgStream.Write(string)"/>.</summary>
        public string ReadString()
        {
            byte[] bytes = ReadBytes();
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        /// <summary>Reads a byte array written by <see cref="OutMsgStream.Write(byte[])"/>.</summary>
        public byte[] ReadBytes()
        {
            int length = ReadInt32();
            return length < 0 ? null : ReadRaw(length);
        }

        /// <summary>Returns the buffers to the pool.</summary>
        public void Release()
        {
            if (OutMsgStream.ReleaseBuffers(_buffers, ref _released))
            {
                Interlocked.Increment(ref g_rel);
            }
        }

        private byte[] ReadRaw(int count)
        {
            int end = IsComplete ? _frameSize - 4 : _received;
            if (count > end - _position)
            {
                throw new EndOfStreamException();
            }
            byte[] result = new byte[count];
            int done = 0;
            while (done < count)
            {
                IBuffer buf = _buffers[_position / BufferPool.BUF_SIZE];
                int inBuf = _position % BufferPool.BUF_SIZE;
                int n = Math.Min(count - done, buf.data_size - inBuf);
                System.Buffer.BlockCopy(buf.buf, buf.offset + inBuf, result, done, n);
                done += n;
                _position += n;
            }
            return result;
        }

        private readonly List<IBuffer> _buffers = new List<IBuffer>();
        private int _received;
        private int _frameSize;
        private int _position;
        private int _released;
    }
}
