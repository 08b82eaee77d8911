/*
 * Builds event bus requests and responses for arriving frames. Each one gets the correlation id
 * (and, for requests, the one-way flag) that the caller passes, then reads its message from the
 * JSON string in the stream.
 */
using Talrotro.Util;

namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// Reads event bus requests and responses from their frames.
    /// </summary>
    internal class EventBusServiceMsgFactory : IServiceMsgFactory
    {
        public IRequest CreateRequest(int correlationId, bool isOneWay, InMsgStream inMsgStream)
        {
            var request = new EventBusRequest() { CorrelationId = correlationId, IsOneWay = isOneWay };
            request.Deserialize(inMsgStream);
            return request;
        }

        public IResponse CreateResponse(int correlationId, InMsgStream inMsgStream)
        {
            var response = new EventBusResponse() { CorrelationId = correlationId };
            response.Deserialize(inMsgStream);
            return response;
        }
    }
}
