/*
 * Sends requests over the channel and pairs each response with the caller waiting for it.
 * BeginInvokeRequest numbers a request, records it in _pending and then sends it. The entry is
 * removed by OnResponse, by a timeout in EndInvokeRequest, or by a status other than Connected,
 * and whichever removes it first settles it. One-way requests take numbers from the same counter
 * but are never recorded. Arriving requests and status changes go to the listener set through
 * EventListener.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Talrotro.Util;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Service endpoint that numbers its requests and matches each response to its request by
    /// correlation id; requests from the other side go to the listener.
    /// </summary>
    internal class ServiceEndPoint : ServiceEndPointBase, IServiceEndPoint
    {
        public ServiceEndPoint(Channel channel, IServiceMsgFactory serviceMsgFactory)
            : base(channel, EndPointType.ServiceEndPoint, serviceMsgFactory)
        {
            // Thirty seconds, used by the EndInvokeRequest and InvokeRequest forms that take no
            // timeout.
            DefaultInvokeTimeoutMilliseconds = 30000;
        }

        public IServiceEndPointEventListener EventListener
        {
            set { _listener = value; }
        }

        public int DefaultInvokeTimeoutMilliseconds { get; set; }

        public IAsyncResult BeginInvokeRequest(IRequest request, AsyncCallback callback, object state)
        {
            // Interlocked.Increment keeps ids unique across threads. The first id is 1, and past
            // int.MaxValue the counter wraps to int.MinValue.
            var pending = new PendingRequest(callback, state, Interlocked.Increment(ref _lastCorrelationId));
            request.CorrelationId = pending.CorrelationId;
            request.IsOneWay = false;
            // The entry is registered before sending, so a response that arrives before
            // SendRequestFrame returns still finds it.
            lock (_pending)
            {
                _pending.Add(pending.CorrelationId, pending);
            }
            try
            {
                SendRequestFrame(request);
            }
            catch
            {
                // A failed send leaves no entry behind, and the caller gets the exception instead
                // of an IAsyncResult.
                Forget(pending.CorrelationId);
                throw;
            }
            return pending;
        }

        public IResponse EndInvokeRequest(IAsyncResult ar)
        {
            return EndInvokeRequest(ar, DefaultInvokeTimeoutMilliseconds);
        }

        /// <exception cref="TimeoutException">No response came within the timeout.</exception>
        /// <exception cref="ApplicationException">The connection was lost before the response.</exception>
        public IResponse EndInvokeRequest(IAsyncResult ar, int timeoutMilliseconds)
        {
            var pending = (PendingRequest)ar;
            try
            {
                return pending.End(timeoutMilliseconds);
            }
            catch (TimeoutException)
            {
                // With the entry removed, a response that turns up later finds nothing and is
                // dropped in OnResponse.
                Forget(pending.CorrelationId);
                throw;
            }
        }

        public IResponse InvokeRequest(IRequest request)
        {
            return EndInvokeRequest(BeginInvokeRequest(request, null, null));
        }

        public IResponse InvokeRequest(IRequest request, int timeoutMilliseconds)
        {
            return EndInvokeRequest(BeginInvokeRequest(request, null, null), timeoutMilliseconds);
        }

        public void SendOneWayRequest(IRequest request)
        {
            // The id comes from the same counter as two-way requests. No entry is kept, so a
            // response carrying this id would be dropped.
            request.CorrelationId = Interlocked.Increment(ref _lastCorrelationId);
            request.IsOneWay = true;
            SendRequestFrame(request);
        }

        protected override void OnRequest(IRequest request)
        {
            // The listener is read once into a local, so a null set from another thread between
            // the check and the call cannot be dereferenced.
            IServiceEndPointEventListener listener = _listener;
            if (listener != null)
            {
                listener.OnRequestArrived(this, new RequestArrivedEventArgs(request));
            }
        }

        protected override void OnResponse(IResponse response)
        {
            // Forget removes the entry under the lock, so a response racing a timeout completes
            // the request at most once.
            PendingRequest pending = Forget(response.CorrelationId);
            if (pending == null)
            {
                Trace.WriteLine("[messaging] response " + response.CorrelationId + " has no waiting request; dropped");
                return;
            }
            pending.Complete(response);
        }

        internal override void OnStatusChanged(EndPointStatus status)
        {
            // Any status other than Connected fails every outstanding request. Entries are copied
            // and cleared under the lock, and Fail runs outside it, so completion callbacks do not
            // run while the lock is held.
            if (status != EndPointStatus.Connected)
            {
                List<PendingRequest> lost;
                lock (_pending)
                {
                    lost = new List<PendingRequest>(_pending.Values);
                    _pending.Clear();
                }
                foreach (PendingRequest pending in lost)
                {
                    pending.Fail(new IOException("The connection was lost (" + status + ")"));
                }
            }

            IServiceEndPointEventListener listener = _listener;
            if (listener != null)
            {
                listener.OnEndPointStatusChanged(this, new EndPointStatusChangedEventArgs(status));
            }
        }

        /// <summary>
        /// Removes and returns the entry for the id, or returns null when none is recorded.
        /// </summary>
        private PendingRequest Forget(int correlationId)
        {
            lock (_pending)
            {
                PendingRequest pending;
                if (_pending.TryGetValue(correlationId, out pending))
                {
                    _pending.Remove(correlationId);
                }
                return pending;
            }
        }

        /// <summary>
        /// Completion state of one two-way request. It is returned to the caller as the
        /// IAsyncResult and is keyed in _pending by CorrelationId.
        /// </summary>
        private class PendingRequest : AsyncResult<IResponse>
        {
            public PendingRequest(AsyncCallback callback, object state, int correlationId)
                : base(callback, state)
            {
                CorrelationId = correlationId;
            }

            public readonly int CorrelationId;
        }

        private readonly Dictionary<int, PendingRequest> _pending = new Dictionary<int, PendingRequest>();
        private volatile IServiceEndPointEventListener _listener;
        private int _lastCorrelationId;
    }
}
