using System;

namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// Endpoint connecting to the bus. It can be of type Participant or Client.
    /// </summary>
    public interface IEventEndPoint: IDisposable
    {
        /// <summary>
        /// Identifier
        /// </summary>
        string Id { get; }

        /// <summary>
        /// BrokerId of the Broker that created this endpoint or 
        /// BrokerId it is connected to in case it is a Client
        /// </summary>
        string BrokerId { get; }

        /// <summary>
        /// Session identifier
        /// </summary>
        string SessionId { get; }

        /// <summary>
        /// Status of this end point. End point can be either in 
        /// NotConnected or Connected state.
        /// </summary>
        EventEndPointStatus Status { get; }

        /// <summary>
        /// Connection state changes delegate and event. This delegate is used to capture change in the connection state
        /// of the participant to EventBus
        /// </summary>
        event EventHandler<EventEndPointStatusArgs> OnStatusChanged;

        /// <summary>
        /// Query topic from event bus
        /// </summary>
        /// <param name="topic">Name of the topic</param>
        /// <returns>Info of the topic if topic exists</returns>
        TopicInfo QueryTopicInfo(string topic);

        /// <summary>
        /// Query for BrokerId of the EventBroker this EndPoint is connected to.
        /// For EndPoint of type Broker, this method returns back the information
        /// about itself.
        /// </summary>
        /// <returns>Admin event indicating error or Broker Info indicating its own BrokerId</returns>
        AdminEvent QueryBrokerInfo();

        /// <summary>
        /// Subscribe to a topic. Subscription without name using *
        /// Example: EventEndpoint.Subscribe("*", handlerFunc, adminHandlerFunc)
        /// </summary>
        /// <param name="topic">Topic name to subscribe to</param>
        /// <param name="eventHandler">Callback to receive topic events</param>
        /// <param name="adminEventHandler">Callback to receive admin events</param>
        void Subscribe(string topic,
                       EventHandler<TopicEventArgs> eventHandler,
                       EventHandler<AdminEventArgs> adminEventHandler=null);

        /// <summary>
        /// Subscribe to a topic. Subscription without name using *
        /// Example: EventEndpoint.Subscribe("*", openTopicParamsObj, handlerFunc, adminHandlerFunc)
        /// </summary>
        /// <param name="topic">Topic name to subscribe to</param>
        /// <param name="openParams">Topic create/property set parametrs</param>
        /// <param name="eventHandler">Callback to receive topic events</param>
        /// <param name="adminEventHandler">Callback to receive admin events</param>
        TopicInfo SubscribeEx(string topic,
                              OpenTopicParams openParams,
                              EventHandler<TopicEventArgs> eventHandler,
                              EventHandler<AdminEventArgs> adminEventHandler=null);

        /// <summary>
        /// Unsubscribe from listening on topic events
        /// </summary>
        /// <param name="topic">Topic to unsubscribe from</param>
        void Unsubscribe(string topic);

        /// <summary>
        /// Close topic for publish operations.
        /// </summary>
        /// <param name="topic">Topic to close</param>
        void CloseTopic(String topic);

        /// <summary>
        /// Request the broker to publish topic event on behalf of publisher
        /// </summary>
        /// <param name="topicEvent">Event to publish</param>
        void Publish(TopicEvent topicEvent);

        /// <summary>
        /// Request the broker to publish topic event to specified set of recipients. Example: targetIds = "{id1},{id2},{id3}"
        /// </summary>
        /// <param name="topicEvent">Event to publish</param>
        /// <param name="targetIds">All target recipients of this event</param>
        void PublishTo(TopicEvent topicEvent, String targetIds);

        /// <summary>
        /// Disconnect this end point from EventBus
        /// </summary>
        void Disconnect();
    }
}
