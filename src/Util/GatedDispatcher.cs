using System;
using System.Threading;
using Talrotro.Util;

namespace Talrotro.Util
{
    /// <summary>Provides support for dispatching methods that formely not implemented by DispatcherAdaptor or ThreadNeutralDispatcher.</summary>
    public class GatedDispatcher
    {

        /// <summary>Constructs an instance of GatedDispatcher that serializes incoming requests with a lock.</summary>
        public GatedDispatcher()
            : this(true)
        {
        }

        /// <summary>Constructs an instance of GatedDispatcher</summary>
        /// <param name="dispatchNeedsLock">if true, Dispatchers it self will employ synch. mechanism to protect itself from
        /// mulple thread access and to serialize incoming requests.</param>
        public GatedDispatcher(bool dispatchNeedsLock)
        {
            // Without a lock the caller must make sure calls are not concurrent.
            if (dispatchNeedsLock)
            {
                _lock = new object();
            }
        }

        /// <summary>Opens the gate and starts dispatching methods.</summary>
        public void Open()
        {
            // Don't allow multiple callers
            if (Interlocked.Exchange(ref _isOpening, 1) == 1)
            {
                return;
            }

            // Queued items are drained before _isOpen is set, so they run before any call made
            // directly after opening.
            ThreadNeutralDispatcher tempDispatcher = _dispatcher;

            if (tempDispatcher != null)
            {
                tempDispatcher.Dispatch();
            }

            // Set only after draining, so a call arriving during the drain is queued behind it and
            // dispatched.
            _isOpen = true;

            // Signals WaitHandleForOpen once the gate is open.
            _openAr.Complete();
        }


        /// <summary>Enqueues a dispatchable method.</summary>
        /// <param name="dispatchMethod">The method to be dispatched.</param>
        public void BeginInvoke(Action dispatchMethod)
        {
            if (_lock != null)
            {
                Monitor.Enter(_lock);
            }

            try
            {
                // After opening, calls run on the calling thread and the queue is disposed on the
                // first such call.
                if (_isOpen)
                {
                    dispatchMethod();

                    if (_dispatcher != null)
                    {
                        _dispatcher.Dispose();
                        _dispatcher = null;
                    }

                    return;
                }

                CallbackWorkItem item = new CallbackWorkItem();
                item.Callback =
                    delegate(Object s, CallbackArgs e)
                    {
                        dispatchMethod();
                    };

                if (_dispatcher == null)
                {
                    _dispatcher = new ThreadNeutralDispatcher(false);
                }

                _dispatcher.EnqueueCallback(item);
                // While Open is still draining, a newly queued item is dispatched right away so it
                // is not left behind.
                if (_isOpening == 1)
                {
                    _dispatcher.Dispatch();
                }
            }
            finally
            {
                if (_lock != null)
                {
                    Monitor.Exit(_lock);
                }
            }
        }


        /// <summary>Enqueues a dispatchable method.</summary>
        /// <param name="dispatchMethod">The method to be dispatched.</param>
        /// <param name="arg">The argument of <paramref name="dispatchMethod"/></param>
        public void BeginInvoke<T>(Action<T> dispatchMethod, T arg)
        {
            if (_lock != null)
            {
                Monitor.Enter(_lock);
            }

            try
            {

                if (_isOpen)
                {
                    dispatchMethod(arg);

                    if (_dispatcher != null)
                    {
                        _dispatcher.Dispose();
                        _dispatcher = null;
                    }

                    return;
                }

                CallbackWorkItem item = new CallbackWorkItem();
                item.Callback =
                    delegate(Object s, CallbackArgs e)
                    {
                        dispatchMethod(arg);
                    };

                if (_dispatcher == null)
                {
                    _dispatcher = new ThreadNeutralDispatcher(false);
                }

                _dispatcher.EnqueueCallback(item);
                if (_isOpening == 1)
                {
                    _dispatcher.Dispatch();
                }
            }
            finally
            {
                if (_lock != null)
                {
                    Monitor.Exit(_lock);
                }
            }
        }


        /// <summary>Enqueues a dispatchable method.</summary>
        /// <param name="dispatchMethod">The method to be dispatched.</param>
        /// <param name="arg1">The first argument of <paramref name="dispatchMethod"/></param>
        /// <param name="arg2">The second argument of <paramref name="dispatchMethod"/></param>
        public void BeginInvoke<T1, T2>(Action<T1, T2> dispatchMethod, T1 arg1, T2 arg2)
        {
            if (_lock != null)
            {
                Monitor.Enter(_lock);
            }

            try
            {

                if (_isOpen)
                {
                    dispatchMethod(arg1, arg2);

                    if (_dispatcher != null)
                    {
                        _dispatcher.Dispose();
                        _dispatcher = null;
                    }

                    return;
                }

                CallbackWorkItem item = new CallbackWorkItem();
                item.Callback =
                    delegate(Object s, CallbackArgs e)
                    {
                        dispatchMethod(arg1, arg2);
                    };

                if (_dispatcher == null)
                {
                    _dispatcher = new ThreadNeutralDispatcher(false);
                }

                _dispatcher.EnqueueCallback(item);
                if (_isOpening == 1)
                {
                    _dispatcher.Dispatch();
                }
            }
            finally
            {
                if (_lock != null)
                {
                    Monitor.Exit(_lock);
                }
            }
        }


        /// <summary>Enqueues a dispatchable method.</summary>
        /// <param name="dispatchMethod">The method to be dispatched.</param>
        /// <param name="arg1">The first argument of <paramref name="dispatchMethod"/></param>
        /// <param name="arg2">The second argument of <paramref name="dispatchMethod"/></param>
        /// <param name="arg3">The third argument of <paramref name="dispatchMethod"/></param>
        public void BeginInvoke<T1, T2, T3>(Action<T1, T2, T3> dispatchMethod, T1 arg1, T2 arg2, T3 arg3)
        {
            if (_lock != null)
            {
                Monitor.Enter(_lock);
            }

            try
            {

                if (_isOpen)
                {
                    dispatchMethod(arg1, arg2, arg3);

                    if (_dispatcher != null)
                    {
                        _dispatcher.Dispose();
                        _dispatcher = null;
                    }

                    return;
                }

                CallbackWorkItem item = new CallbackWorkItem();
                item.Callback =
                    delegate(Object s, CallbackArgs e)
                    {
                        dispatchMethod(arg1, arg2, arg3);
                    };

                if (_dispatcher == null)
                {
                    _dispatcher = new ThreadNeutralDispatcher(false);
                }

                _dispatcher.EnqueueCallback(item);
                if (_isOpening == 1)
                {
                    _dispatcher.Dispatch();
                }
            }
            finally
            {
                if (_lock != null)
                {
                    Monitor.Exit(_lock);
                }
            }
        }

        /// <summary>Enqueues a dispatchable method. This method is associated with the AsyncCallback, therefore,
        /// you can use TPL functionality to obtain a result. IsCompleted returns true once the method has completed.
        /// </summary>
        /// <param name="dispatchMethod">The method to be dispatched.</param>
        /// <param name="arg">The argument of <paramref name="dispatchMethod"/></param>
        /// <param name="callback">AsyncCallback delegate that runs when the opreation completes.</param>
        /// <param name="state">State object that is held as AsyncState of the returned IAsyncResult</param>
        /// <returns>Returns IAsyncResult that can be used to retrieve the return value.</returns>
        /// <exception cref="System.ApplicationException">Thrown when the dispatched method throws to indicate the true cause of the exception.</exception>
        public IAsyncResult BeginInvoke<T, TResult>(Func<T, TResult> dispatchMethod, T arg, AsyncCallback callback, object state)
        {
            AsyncResult<TResult> ar;

            if (_lock != null)
            {
                Monitor.Enter(_lock);
            }

            try
            {
                ar = new AsyncResult<TResult>(callback, state);

                if (_isOpen)
                {
                    // The result completes synchronously on the caller's thread, so the callback
                    // also runs there.
                    Dispatch(dispatchMethod, arg, ar, true);

                    if (_dispatcher != null)
                    {
                        _dispatcher.Dispose();
                        _dispatcher = null;
                    }

                    return ar;
                }


                CallbackWorkItem item = new CallbackWorkItem();
                item.Callback =
                    delegate(Object s, CallbackArgs e)
                    {
                        // A queued method completes asynchronously, on whichever thread drains the
                        // queue.
                        Dispatch(dispatchMethod, arg, ar, false);
                    };

                if (_dispatcher == null)
                {
                    _dispatcher = new ThreadNeutralDispatcher(false);
                }

                _dispatcher.EnqueueCallback(item);
                if (_isOpening == 1)
                {
                    _dispatcher.Dispatch();
                }

                return ar;
            }
            finally
            {
                if (_lock != null)
                {
                    Monitor.Exit(_lock);
                }
            }
        }


        /// <summary>Enqueues a dispatchable method. This method is associated with the AsyncCallback, therefore,
        /// you can use TPL functionality to obtain a result. IsCompleted returns true once the method has completed.
        /// </summary>
        /// <param name="dispatchMethod">The method to be dispatched.</param>
        /// <param name="arg1">The first argument of <paramref name="dispatchMethod"/></param>
        /// <param name="arg2">The second argument of <paramref name="dispatchMethod"/></param>
        /// <param name="callback">AsyncCallback delegate that runs when the opreation completes.</param>
        /// <param name="state">State object that is held as AsyncState of the returned IAsyncResult</param>
        /// <returns>Returns IAsyncResult that can be used to retrieve the return value.</returns>
        /// <exception cref="System.ApplicationException">Thrown when the dispatched method throws to indicate the true cause of the exception.</exception>
        public IAsyncResult BeginInvoke<T1, T2, TResult>(Func<T1, T2, TResult> dispatchMethod, T1 arg1, T2 arg2, AsyncCallback callback, object state)
        {
            AsyncResult<TResult> ar;

            if (_lock != null)
            {
                Monitor.Enter(_lock);
            }

            try
            {
                ar = new AsyncResult<TResult>(callback, state);

                if (_isOpen)
                {
                    Dispatch(dispatchMethod, arg1, arg2, ar, true);

                    if (_dispatcher != null)
                    {
                        _dispatcher.Dispose();
                        _dispatcher = null;
                    }

                    return ar;
                }

                CallbackWorkItem item = new CallbackWorkItem();
                item.Callback =
                    delegate(Object s, CallbackArgs e)
                    {
                        Dispatch(dispatchMethod, arg1, arg2, ar, false);
                    };

                if (_dispatcher == null)
                {
                    _dispatcher = new ThreadNeutralDispatcher(false);
                }

                _dispatcher.EnqueueCallback(item);
                if (_isOpening == 1)
                {
                    _dispatcher.Dispatch();
                }

                return ar;
            }
            finally
            {
                if (_lock != null)
                {
                    Monitor.Exit(_lock);
                }
            }
        }


        /// <summary>Enqueues a dispatchable method. This method is associated with the AsyncCallback, therefore,
        /// you can use TPL functionality to obtain a result. IsCompleted returns true once the method has completed.
        /// </summary>
        /// <param name="dispatchMethod">The method to be dispatched.</param>
        /// <param name="arg1">The first argument of <paramref name="dispatchMethod"/></param>
        /// <param name="arg2">The second argument of <paramref name="dispatchMethod"/></param>
        /// <param name="arg3">The third argument of <paramref name="dispatchMethod"/></param>
        /// <param name="callback">AsyncCallback delegate that runs when the opreation completes.</param>
        /// <param name="state">State object that is held as AsyncState of the returned IAsyncResult</param>
        /// <returns>Returns IAsyncResult that can be used to retrieve the return value.</returns>
        /// <exception cref="System.ApplicationException">Thrown when the dispatched method throws to indicate the true cause of the exception.</exception>
        public IAsyncResult BeginInvoke<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> dispatchMethod, T1 arg1, T2 arg2, T3 arg3, AsyncCallback callback, object state)
        {
            AsyncResult<TResult> ar;

            if (_lock != null)
            {
                Monitor.Enter(_lock);
            }

            try
            {
                ar = new AsyncResult<TResult>(callback, state);

                if (_isOpen)
                {
                    Dispatch(dispatchMethod, arg1, arg2, arg3, ar, true);

                    if (_dispatcher != null)
                    {
                        _dispatcher.Dispose();
                        _dispatcher = null;
                    }

                    return ar;
                }

                CallbackWorkItem item = new CallbackWorkItem();
                item.Callback =
                    delegate(Object s, CallbackArgs e)
                    {
                        Dispatch(dispatchMethod, arg1, arg2, arg3, ar, false);
                    };

                if (_dispatcher == null)
                {
                    _dispatcher = new ThreadNeutralDispatcher(false);
                }

                _dispatcher.EnqueueCallback(item);
                if (_isOpening == 1)
                {
                    _dispatcher.Dispatch();
                }

                return ar;
            }
            finally
            {
                if (_lock != null)
                {
                    Monitor.Exit(_lock);
                }
            }
        }


        /// <summary>This method is called from AsyncCallback after the asynchronous method has completed, 
        /// and returns the value.</summary>
        /// <param name="ar">IAsyncResult that was retruend from BeginInvoke</param>
        /// <returns>Returns the Result object.</returns>
        public TResult EndInvoke<TResult>(IAsyncResult ar)
        {
            return EndInvoke<TResult>(ar, Timeout.Infinite);
        }


        /// <summary>This method is called from AsyncCallback after the asynchronous method has completed,
        /// and returns the value.
        /// </summary>
        /// <param name="ar">IAsyncResult that was retruend from BeginInvoke</param>
        /// <param name="timeoutMilliseconds">The method waits at the most for <paramref name="timeoutMilliseconds">timeoutMilliseconds milliseconds</paramref>, and throws a TimeoutException if the operation has not completed.</param>
        /// <returns>Returns the Result object.</returns>
        public TResult EndInvoke<TResult>(IAsyncResult ar, Int32 timeoutMilliseconds)
        {
            // The cast throws unless ar came from a BeginInvoke with the same TResult.
            AsyncResult<TResult> asyncResult = (AsyncResult<TResult>)ar;
            // A timeout raises TimeoutException, and a failed method raises ApplicationException
            // wrapping its exception.
            return asyncResult.End(timeoutMilliseconds);
        }


        /// <summary>Event notifier that is to be called after Open.</summary>
        public WaitHandle WaitHandleForOpen { get { return _openAr.AsyncWaitHandle; } }

        /// <summary>true if the dispatcher accepts dispatching after Open is called.</summary>
        public bool IsOpen { get { return _isOpen; } }


        private void Dispatch<T, TResult>(Func<T, TResult> dispatchMethod, T arg,
            AsyncResult<TResult> ar, bool isSynchronous)
        {
            try
            {
                // Exceptions from the method are caught and recorded on ar, so they surface at
                // EndInvoke rather than on the dispatching thread.
                ar.Complete(dispatchMethod(arg), isSynchronous);
            }
            catch (Exception e)
            {
                ar.Fail(e, isSynchronous);
            }
        }

        private void Dispatch<T1, T2, TResult>(Func<T1, T2, TResult> dispatchMethod, T1 arg1, T2 arg2,
            AsyncResult<TResult> ar, bool isSynchronous)
        {
            try
            {
                ar.Complete(dispatchMethod(arg1, arg2), isSynchronous);
            }
            catch (Exception e)
            {
                ar.Fail(e, isSynchronous);
            }
        }

        private void Dispatch<T1, T2, T3, TResult>(Func<T1, T2, T3, TResult> dispatchMethod,
            T1 arg1, T2 arg2, T3 arg3, AsyncResult<TResult> ar, bool isSynchronous)
        {
            try
            {
                ar.Complete(dispatchMethod(arg1, arg2, arg3), isSynchronous);
            }
            catch (Exception e)
            {
                ar.Fail(e, isSynchronous);
            }
        }


        private volatile ThreadNeutralDispatcher _dispatcher = null;
        /// <summary>
        /// Set to 1 once and never cleared, so Open runs only once per instance.
        /// </summary>
        private volatile int _isOpening;
        private volatile bool _isOpen;
        private object _lock;
        private AsyncResult _openAr = new AsyncResult(null, null);
    }
}
