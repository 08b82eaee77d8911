/*
 * Both send methods write the same three header fields ahead of the message. OnFrame reads them
 * back in the same order and passes the rest of the frame to the factory. The subclass decides
 * what to do with the message that results.
 */
using Talrotro.Util;

namespace Talrotro.Messaging
{
    /// <summary>
    /// What the two service endpoint kinds share: request and response frames, which carry
    /// whether they are a response, the correlation id and the one-way flag ahead of the message.
    /// </summary>
    internal abstract class ServiceEndPointBase : EndPoint
    {
        protected ServiceEndPointBase(Channel channel, EndPointType type, IServiceMsgFactory serviceMsgFactory)
            : base(channel, type)
        {
            ServiceMsgFactory = serviceMsgFactory;
        }

        /// <summary>
        /// Settable after construction, and OnFrame uses whichever factory is current when a frame
        /// arrives.
        /// </summary>
        public IServiceMsgFactory ServiceMsgFactory { get; set; }

        public void SendResponse(IResponse response)
        {
            TraceMsg("send response", response);
            Send(frame =>
            {
                frame.Write(true);
                frame.Write(response.CorrelationId);
                // Responses always carry false in the one-way slot, so every header has the same
                // layout.
                frame.Write(false);
                response.Serialize(frame);
            });
        }

        protected void SendRequestFrame(IRequest request)
        {
            TraceMsg("send request", request);
            Send(frame =>
            {
                frame.Write(false);
                frame.Write(request.CorrelationId);
                frame.Write(request.IsOneWay);
                request.Serialize(frame);
            });
        }

        /// <summary>
        /// The field order must match the writers; reading a different count or order would
        /// misplace the message body.
        /// </summary>
        internal override void OnFrame(InMsgStream frame)
        {
            bool isResponse = frame.ReadBool();
            int correlationId = frame.ReadInt32();
            bool isOneWay = frame.ReadBool();
            if (isResponse)
            {
                IResponse response = ServiceMsgFactory.CreateResponse(correlationId, frame);
                TraceMsg("response arrived", response);
                OnResponse(response);
            }
            else
            {
                // isOneWay is used only here; for a response it is read and then ignored.
                IRequest request = ServiceMsgFactory.CreateRequest(correlationId, isOneWay, frame);
                TraceMsg("request arrived", request);
                OnRequest(request);
            }
        }

        protected abstract void OnRequest(IRequest request);

        protected abstract void OnResponse(IResponse response);
    }
}
