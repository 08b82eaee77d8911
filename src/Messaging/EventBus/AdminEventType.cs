namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// Type of admin event
    /// </summary>
    public enum AdminEventType
    {
        /// <summary>
        /// JOIN and LEAVE report participants; the QUERY_ and _INFO values pair up as request and
        /// reply.
        /// </summary>
        JOIN,
        LEAVE,
        TOPIC_READY,
        TOPIC_CLOSE,
        QUERY_TOPIC,
        TOPIC_INFO,
        QUERY_BROKER,
        BROKER_INFO
    }
}
