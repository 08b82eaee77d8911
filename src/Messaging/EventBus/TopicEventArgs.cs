using System;

namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// Event data carrying an event that arrived on a subscribed topic.
    /// </summary>
    public class TopicEventArgs : EventArgs
    {
        public TopicEventArgs(TopicEvent topicEvent)
        {
            Event = topicEvent;
        }

        public TopicEvent Event { get; private set; }
    }
}
