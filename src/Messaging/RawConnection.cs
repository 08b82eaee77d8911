/*
 * Reads an open stream through a chain of asynchronous reads into one reusable buffer and passes
 * each chunk to the listener. A failed read or a zero-byte read ends the chain with an error.
 * Start and Stop toggle _started under a lock, while _reading records whether the chain is
 * running, so at most one read is in flight.
 */
using System;
using System.IO;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Reads an open <see cref="IStream"/> and reports the bytes and the error that ends it.
    /// </summary>
    public class RawConnection
    {
        public RawConnection(IStream stream)
        {
            _stream = stream;
        }

        public IStream Stream
        {
            get { return _stream; }
        }

        public IRawConnectionEventListener EventListener
        {
            set { _listener = value; }
        }

        /// <summary>
        /// Starts or resumes reading.
        /// </summary>
        public void Start()
        {
            lock (_lock)
            {
                _started = true;
                // When a read is still outstanding, its completion sees _started set again and
                // continues the chain itself. Starting another read here would run two reads on
                // the same buffer.
                if (_reading)
                {
                    return;
                }
                _reading = true;
            }
            ReadNext();
        }

        /// <summary>
        /// Pauses reading after the read in progress; the end of the stream is reported only once
        /// reading resumes.
        /// </summary>
        public void Stop()
        {
            lock (_lock)
            {
                _started = false;
            }
        }

        private void ReadNext()
        {
            try
            {
                _stream.BeginRead(_buffer, 0, _buffer.Length, OnRead, null);
            }
            catch (Exception ex)
            {
                ReportError(ex);
            }
        }

        private void OnRead(IAsyncResult ar)
        {
            int count;
            try
            {
                count = _stream.EndRead(ar);
            }
            catch (Exception ex)
            {
                ReportError(ex);
                return;
            }
            if (count == 0)
            {
                // A zero-byte read means the other end closed; it is reported as an
                // EndOfStreamException and the chain ends.
                ReportError(new EndOfStreamException("The stream " + _stream.Name + " was closed"));
                return;
            }

            IRawConnectionEventListener listener = _listener;
            if (listener != null)
            {
                // The event points into the shared buffer, so its bytes stay valid only until the
                // next read, which starts after the listener returns.
                listener.OnDataArrived(this, new DataArrivedEventArgs(_buffer, 0, count));
            }

            lock (_lock)
            {
                // Checking _started only after delivery lets Stop take effect between reads.
                // Clearing _reading under the same lock lets a later Start begin a new chain.
                if (!_started)
                {
                    _reading = false;
                    return;
                }
            }
            ReadNext();
        }

        private void ReportError(Exception error)
        {
            IRawConnectionEventListener listener = _listener;
            if (listener != null)
            {
                listener.OnError(this, error);
            }
        }

        private readonly IStream _stream;
        /// <summary>
        /// One buffer, four times the pool's buffer size, is reused for every read.
        /// </summary>
        private readonly byte[] _buffer = new byte[Talrotro.Util.BufferPool.BUF_SIZE * 4];
        private readonly object _lock = new object();
        private volatile IRawConnectionEventListener _listener;
        private bool _started;
        private bool _reading;
    }
}
