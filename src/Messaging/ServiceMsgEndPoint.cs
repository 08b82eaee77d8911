namespace Talrotro.Messaging
{
    /// <summary>
    /// Service endpoint that hands every arriving request and response to its listener; the
    /// application matches them by correlation id.
    /// </summary>
    internal class ServiceMsgEndPoint : ServiceEndPointBase, IServiceMsgEndPoint
    {
        public ServiceMsgEndPoint(Channel channel, IServiceMsgFactory serviceMsgFactory)
            : base(channel, EndPointType.ServiceMsgEndPoint, serviceMsgFactory)
        {
        }

        public IServiceMsgEndPointEventListener EventListener
        {
            set { _listener = value; }
        }

        /// <summary>
        /// Sends the request with the correlation id and one-way flag it carries.
        /// </summary>
        public void SendRequest(IRequest request)
        {
            SendRequestFrame(request);
        }

        protected override void OnRequest(IRequest request)
        {
            IServiceMsgEndPointEventListener listener = _listener;
            if (listener != null)
            {
                listener.OnRequestArrived(this, new RequestArrivedEventArgs(request));
            }
        }

        protected override void OnResponse(IResponse response)
        {
            IServiceMsgEndPointEventListener listener = _listener;
            if (listener != null)
            {
                listener.OnResponseArrived(this, new ResponseArrivedEventArgs(response));
            }
        }

        internal override void OnStatusChanged(EndPointStatus status)
        {
            IServiceMsgEndPointEventListener listener = _listener;
            if (listener != null)
            {
                listener.OnEndPointStatusChanged(this, new EndPointStatusChangedEventArgs(status));
            }
        }

        private volatile IServiceMsgEndPointEventListener _listener;
    }
}
