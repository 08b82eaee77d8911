/*
 * Wraps a System.IO stream that exists either from construction or after a subclass's OpenCore
 * succeeds, and passes reads and writes straight to it. Opening runs OpenCore on a thread-pool
 * thread and reports through an AsyncResult, so Open is BeginOpen followed by EndOpen with the
 * default timeout. Close marks the stream closed and disposes whatever stream is present.
 */
using System;
using System.IO;
using System.Threading;
using Talrotro.Util;

namespace Talrotro.Messaging
{
    /// <summary>
    /// An <see cref="IStream"/> over a System.IO stream that a subclass opens.
    /// </summary>
    public abstract class StreamBase : IStream
    {
        /// <summary>
        /// Wait used by the forms of Open that take no timeout.
        /// </summary>
        public const int DefaultOpenTimeoutMilliseconds = 5000;

        /// <summary>
        /// openStream may be null, and then the stream stays unusable until an open completes.
        /// </summary>
        protected StreamBase(string name, Stream openStream)
        {
            Name = name;
            _stream = openStream;
        }

        public string Name { get; private set; }

        public bool IsOpen
        {
            // A stream given at construction counts as open without any call to Open. After Close
            // it is never open again, because nothing resets _closed.
            get { return _stream != null && !_closed; }
        }

        public void Open()
        {
            EndOpen(BeginOpen(null, null));
        }

        public IAsyncResult BeginOpen(AsyncCallback callback, object state)
        {
            return BeginOpen(callback, state, DefaultOpenTimeoutMilliseconds);
        }

        public IAsyncResult BeginOpen(AsyncCallback callback, object state, int timeoutMilliseconds)
        {
            var ar = new AsyncResult(callback, state);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    // The stream is stored before Complete, so a caller woken by completion sees
                    // it.
                    _stream = OpenCore(timeoutMilliseconds);
                    ar.Complete();
                }
                catch (Exception ex)
                {
                    // A timeout or connection error from OpenCore is handed to the result here
                    // rather than escaping on the pool thread.
                    ar.Fail(ex);
                }
            });
            return ar;
        }

        public void EndOpen(IAsyncResult ar)
        {
            ((AsyncResult)ar).End();
        }

        public void Close()
        {
            _closed = true;
            // Close before any open only sets the flag.
            if (_stream != null)
            {
                _stream.Dispose();
            }
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            // These pass-throughs need a stream from construction or from a completed open.
            return _stream.Read(buffer, offset, count);
        }

        public IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            return _stream.BeginRead(buffer, offset, count, callback, state);
        }

        public int EndRead(IAsyncResult ar)
        {
            return _stream.EndRead(ar);
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            _stream.Write(buffer, offset, count);
        }

        public IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            return _stream.BeginWrite(buffer, offset, count, callback, state);
        }

        public void EndWrite(IAsyncResult ar)
        {
            _stream.EndWrite(ar);
        }

        /// <summary>
        /// Connects to the place this stream names and returns the open stream.
        /// </summary>
        /// <exception cref="TimeoutException">Nothing answered within the timeout.</exception>
        protected abstract Stream OpenCore(int timeoutMilliseconds);

        /// <summary>
        /// Volatile because BeginOpen assigns it on a pool thread while other threads read it.
        /// </summary>
        private volatile Stream _stream;
        private volatile bool _closed;
    }
}
