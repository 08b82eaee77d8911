using System.Collections.Generic;

namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// An admin event: a change of a topic's participants or state, or a broker's answer to a
    /// query.
    /// </summary>
    public class AdminEvent
    {
        public AdminEventType EventType { get; set; }
        public string SessionId { get; set; }
        public string Topic { get; set; }
        /// <summary>
        /// Such as ClientId for JOIN, LEAVE and TOPIC_CLOSE, or print for BROKER_INFO.
        /// </summary>
        public IDictionary<string, string> Properties { get; set; }
    }
}
