using Talrotro.Util;

namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// A response of the event bus; on the wire it is the JSON of its message.
    /// </summary>
    internal class EventBusResponse : IResponse
    {
        public Msg.Response Msg { get; } = new Msg.Response();

        public int CorrelationId { get; set; }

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
