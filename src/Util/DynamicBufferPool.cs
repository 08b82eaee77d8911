using System;
using System.Collections.Generic;
using System.Text;

namespace Talrotro.Util
{
	/// <summary>Represents the internal implementation of <see cref="BufferPool"/></summary>
	public class DynamicBufferPool : IBufferPool
	{
        /// <summary>Constructs a DynamicBufferPool object
        /// </summary>
        /// <param name="bufSize">Size of each buffer in bytes</param>
        /// <param name="numOfBufPerChunk">Number of buffers in a single chunk that DynamicBufferPool allocates</param>
        /// <param name="minNumOfChunks">Initial value of the minimum number of chunks 
        /// that DynamicBufferPool should hold without shrinking.</param>
        /// <param name="minNumOfChunksUpLimit">Maximum allowed value for the minimum chunks
        /// held by DynamicBufferPool</param>
        /// <remarks>
        /// DynamicBufferPool allocates a chunk of buffer when application requests a buffer and there is no
        /// available buffer in any pools that DynamicBufferPool holds. The newly allocated chunk becomes new pool,
        /// and each chunk has the size of 'bufSize' x 'numOfBufPerChunk'. This allocation continues until
        /// the total pool size reaches <paramref>minNumOfChunks</paramref>.
        /// 
        /// On the other hand, DynamicBufferPool may de-allocate unused chunks; When it, periodically, detects
        /// continuous no buffer requests from application, it deallocate one chunk. De-allocation of
        /// unused chunk stops when it reaches <paramref>minNumOfChunks</paramref>.
        /// 
        /// Additionally, this class has a feature to adjust <code>minNumOfChunks</code> based on how memory is utilized.
        /// More specifically, it periodically evaluates the frequency of chunk allocation. If it detects 
        /// continuous allocation activities, it increments <code>minNumOfChunks</code> up to 
        /// <code>minNumOfChunksUpLimit</code> so that it allocates buffers in a larger chunk and reduces the
        /// pool management cost. On the other hand, if it detects infrequent allocation, it decrements
        /// <code>minNumOfChunks</code> simply to release unused memory. 
        /// </remarks>
        public DynamicBufferPool(int bufSize, int numOfBufPerChunk, int minNumOfChunks, int minNumOfChunksUpLimit)
		{
			// minNumOfChunks may be 0, in which case every fully free chunk can be dropped.
			if (bufSize <= 0 
				|| numOfBufPerChunk <= 0 
				|| minNumOfChunks < 0
                || minNumOfChunksUpLimit < minNumOfChunks)
			{
				throw new ArgumentException();
			}

			_bufSize = bufSize;
			_numOfBufPerChunk = numOfBufPerChunk;
			_minNumOfChunks = minNumOfChunks;
            // The starting minimum is also the floor that shrinking never goes below.
            _minNumOfChunksLowLimit = minNumOfChunks;
            _minNumOfChunksUpLimit = minNumOfChunksUpLimit;
        }

        #region IBufferPool members
        /// <summary>see <see cref="BufferPool.Get"/></summary>
        public IBuffer Get()
        {
            lock (_pools)
            {
                ++_getCount;

                // The first chunk with a free buffer is used, so earlier chunks fill first and
                // later ones are more likely to empty and be dropped.
                foreach (BufferPoolInternal pool in _pools)
                {
                    if (!pool.IsAllUsed)
                    {
                        return pool.Get();
                    }
                }
                // Each internal pool is limited to one chunk, so every new chunk is a separate
                // pool that can be removed on its own.
                BufferPoolInternal newPool = new BufferPoolInternal(_bufSize, _numOfBufPerChunk, 1, this);
                ++_allocCount;
                ++_allocCountSincePrevAdjust;
                // An allocation breaks the run of idle windows that shrinking waits for.
                _noGrowthAdjustCount = 0;

                _pools.Add(newPool);

                AdjustMinNumOfChunks();

                return newPool.Get();
            }            
        }


        /// <summary>see <see cref="BufferPool.Return"/></summary>
        public void Return(IBuffer buf)
        {
            lock (_pools)
            {
                // Adjustment also runs every 128 returns, so the minimum can shrink while no new
                // chunks are allocated.
                if ((++_returnCount) % ReturnBufCountBeforeMinNumOfChunkAdjustment == 0)
                {
                    AdjustMinNumOfChunks();
                }

                foreach (BufferPoolInternal pool in _pools)
                {
                    // The owning pool is found by comparing the backing array reference.
                    if (pool.IsInRange(buf))
                    {
                        pool.Return(buf);

                        // A chunk is dropped only when all its buffers are back and more than the
                        // minimum number of chunks exist.
                        if (pool.IsAllFree && _pools.Count > _minNumOfChunks)
                        {
                            _pools.Remove(pool);
                            ++_deallocCount;
                        }
                        return;
                    }
                }
            }

            // Reached when the buffer belongs to no chunk held here, such as a second return of a
            // buffer whose chunk was already dropped.
            throw new InvalidOperationException("buf mismatch");
        }


        /// <summary>see <see cref="BufferPool.Report"/></summary>
        public void Report(StringBuilder sb)
        {
            lock (_pools)
            {
                sb.AppendFormat("== total num of sub pools = {0}\n", _pools.Count);
                sb.AppendFormat("GetCount = {0}\n", _getCount);
                sb.AppendFormat("ReturnCount = {0}\n", _returnCount);
                sb.AppendFormat("AllocCount = {0}\n", _allocCount);
                sb.AppendFormat("DeallocCount = {0}\n", _deallocCount);
                sb.AppendFormat("minNumOfChunks = {0}\n", _minNumOfChunks);
                for (int i = 0; i < _pools.Count; i++)
                {
                    BufferPoolInternal pool = _pools[i];
                    sb.AppendFormat(" -- pool #{0}\n", i);
                    pool.Report(sb);
                }
                sb.AppendFormat("-----\n");
                sb.AppendFormat("InMsgStream  new={0} del={1}\n" , InMsgStream.g_new , InMsgStream.g_rel );
                sb.AppendFormat("OutMsgStream new={0} del={1}\n" , OutMsgStream.g_new , OutMsgStream.g_rel );
            }            
        }
        #endregion

        private void AdjustMinNumOfChunks()
        {
            DateTime now = DateTime.Now;

            // Adjustment runs at most once every 30 seconds; MinValue makes the first call always
            // qualify.
            if (_prevAdjustTime.AddSeconds(_adjustMinIntervalSec) < now)
            {
                // Two or more allocations in a window raise the minimum by one, up to the upper
                // limit.
                if (_allocCountSincePrevAdjust > _growthThreshold)
                {
                    if (_minNumOfChunks < _minNumOfChunksUpLimit)
                    {
                        _minNumOfChunks++;
                    }
                }
                else if (_allocCountSincePrevAdjust == 0)
                {
                    // variable _noGrowthAdjustCount was an extra preventative 
                    // measure of preventing Min chunk to fast decrement in case
                    // un-expected peak test case
                    _noGrowthAdjustCount++;

                    // The minimum drops only after six consecutive windows without allocation,
                    // then the counter restarts.
                    if (_noGrowthAdjustCount > _shrinkThreshold)
                    {
                        if (_minNumOfChunks > _minNumOfChunksLowLimit)
                        {
                            _minNumOfChunks--;
                        }

                        _noGrowthAdjustCount = 0;
                    }
                }

                _prevAdjustTime = now;
                // The allocation count is per window, so it is cleared whether or not the minimum
                // changed.
                _allocCountSincePrevAdjust = 0;
            }
        }

        private readonly List<BufferPoolInternal> _pools = new List<BufferPoolInternal>();

        private readonly int _bufSize;
        private readonly int _numOfBufPerChunk;

        private int _minNumOfChunks;
        private readonly int _minNumOfChunksLowLimit;
        private readonly int _minNumOfChunksUpLimit;
   
		private DateTime _prevAdjustTime = DateTime.MinValue;

        private volatile int _getCount;
        private volatile int _returnCount;
        private volatile int _allocCount;
        private volatile int _deallocCount;
        private volatile int _allocCountSincePrevAdjust;
        private volatile int _noGrowthAdjustCount;
        private const int _adjustMinIntervalSec = 30;
        private const int _growthThreshold = 1;
        private const int _shrinkThreshold = 5;
        private const int ReturnBufCountBeforeMinNumOfChunkAdjustment = 128;

        private class BufferPoolInternal
        {
            public BufferPoolInternal(int bufSize, int numOfBufPerChunk, int maxNumOfChunks, DynamicBufferPool owner)
            {
                _owner = owner;
                _bufSize = bufSize;
                _numOfBufPerChunk = numOfBufPerChunk;
                _maxNumOfChunks = maxNumOfChunks;

                AllocateChunk();
            }

            public IBuffer Get()
            {
                // With one chunk allowed per internal pool, a second allocation throws, so callers
                // check IsAllUsed first.
                if (_freeList.Count <= 0)
                {
                    AllocateChunk();
                }
                Buffer buf = (Buffer)_freeList.Pop();
                // The reference count restarts at 1 for the caller that gets the buffer.
                buf.Reset(1);
                ++_getCount;
                return buf;
            }



            public void Return(IBuffer buf)
            {
                ++_returnCount;
                _freeList.Push(buf);
            }

            public bool IsInRange(IBuffer buf)
            {
                bool isInRange = false;
                // Match is by reference to a chunk array, not by offset range.
                foreach (byte[] b in _chunks)
                {
                    if (b == buf.buf)
                    {
                        isInRange = true;
                        break;
                    }
                }
                return isInRange;
            }

            public bool IsAllUsed
            {
                get
                {
                    return (_freeList.Count == 0);
                }
            }



            public bool IsAllFree
            {
                get
                {
                    // Every allocated buffer sits in both stacks, so equal counts mean none is
                    // out.
                    return (_freeList.Count == _allocatedList.Count);
                }
            }

            public void Report(StringBuilder sb)
            {
                int numOfChunks = _chunks.Count;

                sb.AppendFormat("PoolSize = {0} ({1} x {2})\n", _numOfBufPerChunk * numOfChunks, _numOfBufPerChunk, numOfChunks);
                sb.AppendFormat("FreeCount = {0}\n", _freeList.Count);
                sb.AppendFormat("GetCount = {0}\n", _getCount);
                sb.AppendFormat("ReturnCount = {0}\n", _returnCount);
            }

            private void AllocateChunk()
            {
                if (_chunks.Count >= _maxNumOfChunks)
                {
                    throw new InvalidOperationException("Reached up limit");
                }

                int chunkSize = _bufSize * _numOfBufPerChunk;

                byte[] chunk = new byte[chunkSize];

                _chunks.Add(chunk);

                // Buffers are pushed in reverse so the buffer at offset 0 is popped first; with
                // 1024 bytes and 64 buffers, offsets run 0 to 64512.
                for (int i = _numOfBufPerChunk - 1; i >= 0; --i)
                {
                    int offset = i * _bufSize;
                    IBuffer buf = new Buffer(_owner, chunk, offset, _bufSize);
                    _allocatedList.Push(buf);
                    _freeList.Push(buf);
                }
            }

            private readonly DynamicBufferPool _owner;

            private readonly int _bufSize;
            private readonly int _numOfBufPerChunk;
            private readonly int _maxNumOfChunks;
            private int _getCount;
            private int _returnCount;

            private readonly List<byte[]> _chunks = new List<byte[]>();
            private readonly Stack<IBuffer> _allocatedList = new Stack<IBuffer>();
            private readonly Stack<IBuffer> _freeList = new Stack<IBuffer>();
        };

    };
}
