namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// A topic opened in a session of the broker.
    /// </summary>
    internal class Topic
    {
        public Topic(int internalTopicId, string sessionId, string topicId, Msg.OpenTopicParams openParams, string owner)
        {
            InternalTopicId = internalTopicId;
            SessionId = sessionId;
            TopicId = topicId;
            IsCloseEnd = openParams.IsCloseEnd;
            NumOfParticipants = openParams.NumOfParticipants;
            NoEcho = openParams.NoEcho;
            Owner = owner;
            IsValid = true;
        }

        /// <summary>
        /// Unique among the topics the broker ever opened, so a reopened topic has a new one.
        /// </summary>
        public int InternalTopicId { get; private set; }
        public string SessionId { get; private set; }
        public string TopicId { get; private set; }
        /// <summary>
        /// Client id of the owner, or empty; when the owner leaves, the topic is closed.
        /// </summary>
        public string Owner { get; private set; }
        /// <summary>
        /// A CloseEnd topic takes NumOfParticipants subscribers and carries events only once it
        /// has them all.
        /// </summary>
        public bool IsCloseEnd { get; private set; }
        public int NumOfParticipants { get; private set; }
        /// <summary>
        /// Events are not sent back to their publisher.
        /// </summary>
        public bool NoEcho { get; private set; }
        public bool IsReady { get; set; }
        /// <summary>
        /// False once the topic is closed.
        /// </summary>
        public bool IsValid { get; set; }
    }
}
