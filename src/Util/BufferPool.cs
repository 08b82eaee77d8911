using System;
using System.Text;

namespace Talrotro.Util
{
    /// <summary>Represents a buffer</summary>
    /// <remarks>Member methods implements IDispose pattern.</remarks>
    public class NonPooledBuffer : IBuffer, IDisposable
    {
        /// <summary>Constructs NonPooledBuffer.</summary>
        /// <param name="buf">backing byte array</param>
        /// <param name="offset">starting position in the backing byte array</param>
        /// <param name="dataSize">size of valid data in the backing byte array</param>
        public NonPooledBuffer(byte[] buf, int offset, int dataSize)
        {
            _buf = buf;
            _offset = offset;
            _dataSize = dataSize;
        }

        #region IBuffer Members

        /// <summary>Gets the backing byte array</summary>
        public byte[] buf
        {
            get { return _buf; }
        }


        /// <summary>Gets the starting position in the backing byte array</summary>
        public int offset
        {
            get { return _offset; }
        }

        /// <summary>Gets the buffer size</summary>
        public int size
        {
            get { return _dataSize; }
        }

        /// <summary>holds the size of data in the buffer.</summary>
        public int data_size
        {
            get
            {
                return _dataSize;
            }

            // Writes are ignored; the data size is fixed at construction.
            set
            {
            }
        }

        /// <summary>Since this class doesn't implement AddReferences,
        /// this method does not have any affect.</summary>
        public void Acquire()
        {
        }


        /// <summary>Since this class doesn't implement AddReferences,
        /// calling dispose an instance of this class is equivalent to releasing it.</summary>
        public void Release()
        {
        }

        #endregion


        #region IDisposable Members

        /// <summary>Since this class doesn't implement AddReferences, this method does not do anything.</summary>
        public void Dispose()
        {
        }


        #endregion

        private readonly byte[] _buf;
        private readonly int _offset;
        private readonly int _dataSize;
    };

    /// <summary>Represents a recyclable buffer</summary>
    public class Buffer : IBuffer, IDisposable
    {
        /// <summary>
        /// Release hands the buffer back to this pool when the reference count reaches zero.
        /// </summary>
        internal readonly IBufferPool _pool;
        private readonly byte[] _buf;
        private readonly int _offset;
        private readonly int _size;
        private int _data_size;

        /// <summary>reference count</summary>
        internal int _refCount;

        /// <summary>Constructs Buffer.</summary>
        /// <param name="pool">buffer pool that owns this buffer</param>
        /// <param name="buf">backing byte array</param>
        /// <param name="offset">starting position in the backing byte array</param>
        /// <param name="size">buffer size</param>
        public Buffer(IBufferPool pool, byte[] buf, int offset, int size)
        {
            _pool = pool;
            _buf = buf;
            _offset = offset;
            _size = size;
        }

        #region IBuffer Members

        /// <summary>Gets the backing byte array</summary>
        public byte[] buf
        {
            get { return _buf; }
        }


        /// <summary>Gets the starting position in the backing byte array</summary>
        public int offset
        {
            get { return _offset; }
        }

        /// <summary>Gets the buffer size</summary>
        public int size
        {
            get { return _size; }
        }

        /// <summary>Gets the size of valid data in the buffer</summary>
        public int data_size
        {
            get { return _data_size; }

            set { _data_size = value; }
        }

        /// <summary>Increments the reference count</summary>
        public void Acquire()
        {
            System.Threading.Interlocked.Increment(ref _refCount);
        }

        /// <summary>Decreases the reference count. If the count reaches zero, the buffer is returned.</summary>
        public void Release()
        {
            // Only the caller that brings the count to exactly zero returns the buffer, so it is
            // returned once.
            int newValue = System.Threading.Interlocked.Decrement(ref _refCount);
            if (newValue == 0)
            {
                _pool.Return(this);
            }
            else if (newValue < 0)
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Called when the pool hands the buffer out; the initial count is the caller's own
        /// reference, and the stale data size is cleared.
        /// </summary>
        internal void Reset(int refCount)
        {
            _refCount = refCount;
            _data_size = 0;
        }

        #endregion


        #region IDisposable Members

        /// <summary>Releases the buffer to the pool.</summary>
        public void Dispose()
        {
            // Dispose drops one reference, so it must be paired with Get or Acquire like Release.
            Release();
        }

        #endregion

    };

    /// <summary>BufferPool</summary>
    public static class BufferPool
    {
        /// <summary>minimum buffer size</summary>
        public const int BUF_SIZE = 1024;

        /// <summary>retrieves a buffer</summary>
        /// <returns>a buffer</returns>
        public static IBuffer Get()
        {
            return _pool.Get();
        }

        /// <summary>returns a buffer.</summary>
        /// <param name="buf">Retrieved by Get</param>
        public static void Return(IBuffer buf)
        {
            _pool.Return(buf);
        }

        /// <summary>returns a report of the pooling activities</summary>
        /// <returns>string containing the report of the pooling activities</returns>
        public static string Report()
        {
            StringBuilder sb = new StringBuilder("*********** DUMP BUF POOL ****************\n");
            _pool.Report(sb);
            return sb.ToString();
        }

        /// <summary>Upper limit for the minimum number of chunks in a pool. See
        /// <see cref="DynamicBufferPool"/> for the details.</summary>
        public static int MinNumOfChunksUpLimit = 20;

        /// <summary>
        /// Buffers of 1024 bytes, 64 per chunk, so each chunk is 64 KB; the minimum chunk count
        /// starts at 1 and may grow to MinNumOfChunksUpLimit as read here at type initialisation.
        /// </summary>
        private static readonly DynamicBufferPool _pool
            = new DynamicBufferPool(BufferPool.BUF_SIZE, 64, 1, MinNumOfChunksUpLimit);
    };
}
