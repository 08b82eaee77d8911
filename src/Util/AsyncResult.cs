using System;
using System.Threading;

namespace Talrotro.Util
{
    /// <summary>Implements IAsyncResult</summary>
    public class AsyncResult : IAsyncResult
    {
        /// <summary>Constructs an instance of <see cref="AsyncResult"/>.</summary>
        /// <param name="callback">Callback to be called when the async operation completes (if it completes asynchronously). Can be null, in which case, no callback invocation happens.</param>
        /// <param name="state">State object to hold by the AsyncResult.</param>
        public AsyncResult(AsyncCallback callback, object state)
        {
            _callback = callback;
            _state = state;
        }

        /// <summary>Indicates whether the asynchronous operation has completed.</summary>
        public bool IsCompleted
        {
            get
            {
                return _isCompleted;
            }
        }

        /// <summary>Obtains the completion event for the asynchronous operation</summary>
        public virtual WaitHandle AsyncWaitHandle
        {
            get
            {
                // The event is created lazily, so its initial state must reflect a completion that
                // may already have happened.
                ManualResetEvent handle = _completionEvent;
                if (handle == null)
                {
                    bool initialState = _isCompleted;
                    ManualResetEvent newHandle = new ManualResetEvent(initialState);

                    // Only one thread may publish the event; a thread that loses the race closes
                    // its own handle and uses the winner's.
                    ManualResetEvent old = Interlocked.CompareExchange(ref _completionEvent, newHandle, null);
                    if (old != null)
                    {
                        newHandle.Close();
                        handle = old;
                    }
                    else
                    {
                        handle = newHandle;

                        // Completion may have run between reading _isCompleted and publishing the
                        // event, when SignalWaitHandle still saw null, so the new event is set
                        // here or a waiter could block forever.
                        if (_isCompleted && !initialState)
                        {
                            handle.Set();
                        }
                    }
                }

                return handle;
            }
        }

        /// <summary>Gets the application-defined state object.</summary>
        public Object AsyncState
        {
            get
            {
                return _state;
            }
        }

        /// <summary>Indicates whether the asynchronous operation completed synchronously.</summary>
        public bool CompletedSynchronously
        {
            get
            {
                return _isCompleted && _isSynchronous;
            }
        }

        /// <summary>Gets or sets whether the operation completed synchronously.</summary>
        public bool IsSynchronous
        {
            get
            {
                return _isSynchronous;
            }
            set
            {
                _isSynchronous = value;
            }
        }

        /// <summary>
        /// Completes the asynchronous operation.
        /// </summary>
        /// <param name="isSynchronous">Indicates if the operation completed in synchronous fashion.</param>
        public void Complete(bool isSynchronous)
        {
            // _isCompleted is set before signalling so that a handle created afterwards starts
            // signalled or is set by the getter.
            _isCompleted = true;
            _isSynchronous = isSynchronous;
            SignalWaitHandle();

            // The callback runs on whichever thread completes the operation, after the wait handle
            // is signalled.
            if (_callback != null)
            {
                // Exceptions thrown by the callback are swallowed so they never reach the
                // completing thread.
                try
                {
                    _callback(this);
                }
                catch (Exception)
                {
                }
            }
        }


        /// <summary>
        /// Completes the asynchronous operation.
        /// </summary>
        public void Complete()
        {
            Complete(false);
        }


        /// <summary>
        /// Fails the asynchronous operation.
        /// </summary>
        /// <param name="error">The cause of the failure.</param>
        /// <param name="isSynchronous">Indicates if the operation completed in synchronous fashion.</param>
        /// <remarks>
        /// Errors specified through this methods are encapsulated in an ApplicationException by 
        /// End and AsyncWait. The asynchronous operation is also marked as completed.
        /// </remarks>
        public void Fail(Exception error, bool isSynchronous)
        {
            // The cause is wrapped, so End rethrows an ApplicationException whose InnerException
            // is the given error.
            _error = new ApplicationException("Operation failed", error);
            Complete(isSynchronous);
        }


        /// <summary>
        /// Fails the asynchronous operation.
        /// </summary>
        /// <param name="error">The cause of the failure.</param>
        /// <remarks>
        /// Errors specified through this methods are encapsulated in an ApplicationException by 
        /// End and AsyncWait. The asynchronous operation is also marked as completed.
        /// </remarks>
        public void Fail(Exception error)
        {
            Fail(error, false);
        }


        /// <summary>
        /// Waits for the result of a previously initiated asynchronous operation. The call completes 
        /// when the operation has either completed or failed.
        /// </summary>
        /// <remarks>
        /// The method may be called multiple times until the result is obtained.
        /// </remarks>
        public void End()
        {
            // A timeout of -1 makes WaitOne wait without limit.
            End(Timeout.Infinite);
        }

        /// <summary>
        /// Waits for the result of a previously initiated asynchronous operation. The call completes
        /// when the operation has either completed, failed or timed out.
        /// </summary>
        /// <param name="timeoutMilliseconds">A timeout value. The call will return false if the operation has
        /// not completed after <paramref name="timeoutMilliseconds"/> has elapsed.</param>
        /// <returns>true if the asynchronous operation completed; false if <paramref name="timeoutMilliseconds"/> elapsed.</returns>
        /// <remarks>
        /// The method may be called multiple times until the result is obtained.
        /// </remarks>
        public bool End(int timeoutMilliseconds)
        {
            try
            {
                // An error already recorded is rethrown without waiting.
                if (_error != null)
                {
                    throw _error;
                }

                if (!_isCompleted)
                {
                    WaitHandle handle = AsyncWaitHandle;
                    // Completion is checked again after the handle is obtained, since fetching it
                    // may race with Complete.
                    if (!_isCompleted)
                    {
                        if (!handle.WaitOne(timeoutMilliseconds, false))
                        {
                            // On timeout the error is still checked, because Fail may have run
                            // just as the wait gave up.
                            if (_error != null)
                            {
                                throw _error;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }

                if (_error != null)
                {
                    throw _error;
                }

                return true;
            }
            finally
            {
                // The event is closed even on timeout, so a later End creates a fresh event
                // through AsyncWaitHandle.
                ClearUp();
            }
        }


        /// <summary>Clears up resources allocated by this instance</summary>
        /// <remarks>
        /// The method is invoked by <see cref="End(int)"/>.
        /// This behavior is by design for this class, but may be different in derived class.
        /// </remarks>
        protected virtual void ClearUp()
        {
            // Close is skipped for an already closed handle, since End may run more than once.
            if ((_completionEvent != null)
                && !_completionEvent.SafeWaitHandle.IsClosed)
            {
                _completionEvent.Close();
            }

            _completionEvent = null;
        }

        /// <summary>
        /// Signals the completion wait handle when the asynchronous operation completes.
        /// </summary>
        protected virtual void SignalWaitHandle()
        {
            // With no event created yet there is nothing to set; the AsyncWaitHandle getter covers
            // that case.
            if ((_completionEvent != null)
                && !_completionEvent.SafeWaitHandle.IsClosed)
            {
                _completionEvent.Set();
            }
        }

        /// <summary>The callback to be called once the asynchronous operation has 
        /// completed. May be null, in which case, the async caller must poll
        /// for the completion of the operation.</summary>
        readonly private AsyncCallback _callback;   


        /// <summary>Caller supplied info.</summary>
        readonly private object _state;

        /// <summary>completion event, created on demand</summary>
        volatile private ManualResetEvent _completionEvent;

        /// <summary>error info</summary>
        volatile private Exception _error;

        /// <summary>set to true if the operation completed synchronously</summary> 
        volatile private bool _isSynchronous;

        /// <summary>set to true if the operation is completed</summary>
        volatile private bool _isCompleted;
    }


    /// <summary>
    /// AsyncResult<T> encapsulates the result of an asynchronous operation
    /// </summary>
    public class AsyncResult<T> : AsyncResult
    {
        /// <summary>Constructs an instance of <see cref="AsyncResult&lt;T&gt;"/>.</summary>
        /// <param name="callback">Callback to be called after the operation completes (if it completes asynchronously).
        /// Can be null.</param>
        /// <param name="state">State object to hold by the AsyncResult.</param>
        public AsyncResult(AsyncCallback callback, object state)
            : base(callback, state)
        {
        }

        /// <summary>The result of the asynchronous operation.</summary>
        public T Result { get; protected set; }

        /// <summary>
        /// Marks the asynchronous operation as complete.
        /// </summary>
        /// <param name="result">The result from the asynchronous operation.</param>
        /// <param name="isSynchronous">Indicates if the operation completed in synchronous fashion.</param>
        public void Complete(T result, bool isSynchronous)
        {
            // Result is stored before base completion so the callback and woken waiters see it.
            Result = result;
            base.Complete(isSynchronous);
        }

        /// <summary>
        /// Marks the asynchronous operation as complete.
        /// </summary>
        /// <param name="result">The result from the asynchronous operation.</param>
        public void Complete(T result)
        {
            Complete(result, false);
        }

        /// <summary>
        /// Waits for the result of a previously initiated asynchronous operation. The call completes 
        /// when the operation has either completed or failed.
        /// </summary>
        /// <returns>The result of the asynchronous operation.</returns>
        /// <remarks>
        /// The method may be called multiple times until the result is obtained.
        /// </remarks>
        public new T End()
        {
            base.End();
            return Result;
        }

        /// <summary>
        /// Waits for the result of a previously initiated asynchronous operation. The call completes 
        /// when the operation has either completed or failed.
        /// </summary>
        /// <remarks>
        /// The method may be called multiple times until the result is obtained.
        /// </remarks>
        /// <returns>The result of the asynchronous operation.</returns>
        /// <exception cref="System.TimeoutException">Throws if the operation timed out.</exception>
        public new T End(int timeoutMilliseconds)
        {
            // A timeout surfaces as TimeoutException, since this overload returns the result
            // instead of a flag.
            if (!base.End(timeoutMilliseconds))
            {
                throw new TimeoutException();
            }
            return Result;
        }
    }

}
