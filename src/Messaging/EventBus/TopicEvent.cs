namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// An event published on a topic.
    /// </summary>
    public class TopicEvent
    {
        /// <summary>
        /// Session of the topic; when empty, the publishing endpoint's session is used.
        /// </summary>
        public string SessionId { get; set; }
        public string Topic { get; set; }
        /// <summary>
        /// Id of the endpoint that published the event; set by the publishing endpoint.
        /// </summary>
        public string PublisherId { get; set; }
        /// <summary>
        /// Comma-separated ids of the recipients, or empty for every subscriber.
        /// </summary>
        public string TargetId { get; set; }
        public string Content { get; set; }
    }
}
