using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Talrotro.Util
{
    /// <summary>Queues work items and runs them in order on whichever thread calls
    /// <see cref="Dispatch"/>.</summary>
    public class ThreadNeutralDispatcher : IDisposable
    {
        /// <summary>Watches the queue depth and the delay of the dispatched items.</summary>
        public interface IPerformanceMonitor
        {
            /// <summary>Called when an item is queued, with the queue depth that results.</summary>
            void CheckQueueDepth(int queueDepth);

            /// <summary>Called when an item is run, with the Stopwatch ticks when it was queued and
            /// when it was taken off the queue.</summary>
            void CheckDelay(long from, long to);
        }

        /// <summary>Constructs a dispatcher.</summary>
        /// <param name="dispatchOnThreadPool">if true, queuing an item also has a thread of the pool
        /// call <see cref="Dispatch"/>; otherwise items wait for a caller of Dispatch.</param>
        public ThreadNeutralDispatcher(bool dispatchOnThreadPool)
        {
            _dispatchOnThreadPool = dispatchOnThreadPool;
        }

        /// <summary>The monitor told of the queue depth and delays; may be null.</summary>
        public IPerformanceMonitor PerformanceMonitor { get; set; }

        /// <summary>Queues a work item.</summary>
        /// <param name="item">The work item.</param>
        public void EnqueueCallback(CallbackWorkItem item)
        {
            int depth;
            lock (_queue)
            {
                if (_disposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                item.EnqueuedTicks = Stopwatch.GetTimestamp();
                _queue.Enqueue(item);
                depth = _queue.Count;
            }

            IPerformanceMonitor monitor = PerformanceMonitor;
            if (monitor != null)
            {
                monitor.CheckQueueDepth(depth);
            }

            if (_dispatchOnThreadPool)
            {
                ThreadPool.QueueUserWorkItem(_ => Dispatch());
            }
        }

        /// <summary>Runs the queued items in order on the calling thread. A call made while items are
        /// being dispatched returns at once; the dispatching loop runs the items queued meanwhile.</summary>
        public void Dispatch()
        {
            bool dispatching = false;
            while (true)
            {
                CallbackWorkItem item;
                lock (_queue)
                {
                    if (_dispatching != dispatching)
                    {
                        return;
                    }
                    if (_queue.Count == 0)
                    {
                        _dispatching = false;
                        return;
                    }
                    _dispatching = dispatching = true;
                    item = _queue.Dequeue();
                }

                IPerformanceMonitor monitor = PerformanceMonitor;
                if (monitor != null)
                {
                    monitor.CheckDelay(item.EnqueuedTicks, Stopwatch.GetTimestamp());
                }

                try
                {
                    item.Callback(this, new CallbackArgs());
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("ThreadNeutralDispatcher: work item failed - " + ex);
                }
            }
        }

        /// <summary>Drops the queued items; later items are refused.</summary>
        public void Dispose()
        {
            lock (_queue)
            {
                _disposed = true;
                _queue.Clear();
            }
        }

        private readonly Queue<CallbackWorkItem> _queue = new Queue<CallbackWorkItem>();
        private readonly bool _dispatchOnThreadPool;
        private bool _dispatching;
        private bool _disposed;
    }
}
