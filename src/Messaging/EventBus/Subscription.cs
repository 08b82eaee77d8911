namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// A client's subscription to a topic.
    /// </summary>
    internal class Subscription
    {
        public Subscription(Topic topic, Client client)
        {
            Topic = topic;
            Client = client;
        }

        public Topic Topic { get; private set; }
        public Client Client { get; private set; }

        /// <summary>
        /// True while both the topic is open and the client connected.
        /// </summary>
        public bool IsValid
        {
            get { return Topic.IsValid && Client.IsValid; }
        }
    }
}
