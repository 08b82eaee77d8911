using Talrotro.Util;

namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// A request of the event bus; on the wire it is the JSON of its message.
    /// </summary>
    internal class EventBusRequest : IRequest
    {
        public EventBusRequest()
            : this(new Msg.Request())
        {
        }

        public EventBusRequest(Msg.Request msg)
        {
            Msg = msg;
        }

        public Msg.Request Msg { get; private set; }

        public int CorrelationId { get; set; }
        public bool IsCancelled { get; set; }
        public bool IsOneWay { get; set; }

        public void Serialize(OutMsgStream outStream)
        {
            outStream.Write(Msg.ToJson());
        }

        public void Deserialize(InMsgStream inStream)
        {
            Msg.FromJson(inStream.ReadString());
        }

        public string dump()
        {
            return Msg.ToJson();
        }
    }
}
