namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// The state of a topic as the broker reports it.
    /// </summary>
    public class TopicInfo
    {
        public string SessionId { get; set; }
        public string Topic { get; set; }
        /// <summary>
        /// Client id of the owner, or empty.
        /// </summary>
        public string Owner { get; set; }
        public bool IsCloseEnd { get; set; }
        public int NumOfParticipants { get; set; }
        public bool NoEcho { get; set; }
        public bool IsReady { get; set; }
    }
}
