/*
 * Talks to the broker through a service endpoint on the passthrough channel of one named-pipe
 * connection. Each public operation builds a Msg.Request, sends it with Invoke and blocks for the
 * reply, and a non-zero generic response code becomes an exception. Requests the broker pushes
 * come in through OnRequestArrived and are queued on a dispatcher. Its callbacks look up the
 * topic's handlers in a locked dictionary. Connect must come first, because it sets the
 * connection, endpoint, Id and SessionId that the other calls use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Talrotro.Util;

namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// A client of the event bus broker, connected over the broker's named pipe. Events and admin
    /// events that the broker forwards reach the handlers of their topic in the order they came,
    /// on a thread of the pool, so a handler may call back into this endpoint.
    /// </summary>
    internal class EventBusClient : IEventEndPoint, IServiceEndPointEventListener
    {
        public string Id { get; private set; }
        public string BrokerId { get; private set; }
        public string SessionId { get; private set; }
        public EventEndPointStatus Status { get; private set; }

        public event EventHandler<EventEndPointStatusArgs> OnStatusChanged;

        /// <summary>
        /// Connects to the broker listening on the pipe and takes the id it gives.
        /// </summary>
        /// <exception cref="ApplicationException">No broker answered on the pipe.</exception>
        public void Connect(string pipeName, string sessionId, string clientClassId, bool enableMsgTrace)
        {
            // Set before connecting, because subscribe, unsubscribe, close and publish requests
            // all carry it.
            SessionId = sessionId;
            d_connection = new Connection(new ConnectionInfo()
            {
                Type = ConnectionType.NamedPipe,
                Mode = ConnectionMode.Client,
                PipeInfo = new NamedPipeConnectionInfo() { PipeName = pipeName }
            });
            // Opened synchronously with autoStart false, so no frame is read before the endpoint
            // and its listener exist; until then Connection.Route would drop frames. Start follows
            // once the endpoint is set up.
            d_connection.EndConnect(d_connection.BeginConnect(false, null, null));

            d_endpoint = d_connection.GetPassthroughChannel().CreateServiceEndPoint(new EventBusServiceMsgFactory());
            d_endpoint.EnableMsgTrace = enableMsgTrace;
            d_endpoint.EventListener = this;
            d_connection.Start();

            var request = new Msg.Request();
            // A null class id is sent as an empty string.
            request.Connect = new Msg.Connect() { Id = clientClassId ?? "" };
            // Blocks until the broker answers; the reply's Id is then sent as Id and PublisherId
            // in later requests.
            Msg.ConnectResponse response = Invoke(request).ConnectResponse;
            Id = response.Id;
            BrokerId = response.BrokerId;
            // Reached only when Invoke did not throw, so a refused connect leaves Status
            // unchanged.
            SetStatus(EventEndPointStatus.Connected);
        }

        public TopicInfo QueryTopicInfo(string topic)
        {
            var request = new Msg.Request();
            request.AdminEvent = new Msg.AdminEvent()
            {
                EventType = AdminEventUtil.ToString(AdminEventType.QUERY_TOPIC),
                SessionId = SessionId,
                Topic = topic
            };
            return ToTopicInfo(Invoke(request).AdminEvent);
        }

        public AdminEvent QueryBrokerInfo()
        {
            var request = new Msg.Request();
            // Only the event type is sent; this query carries no session or topic.
            request.AdminEvent = new Msg.AdminEvent() { EventType = AdminEventUtil.ToString(AdminEventType.QUERY_BROKER) };
            return ToAdminEvent(Invoke(request).AdminEvent);
        }

        public void Subscribe(string topic, EventHandler<TopicEventArgs> eventHandler, EventHandler<AdminEventArgs> adminEventHandler = null)
        {
            // Uses default OpenTopicParams and discards the TopicInfo that SubscribeEx returns.
            SubscribeEx(topic, new OpenTopicParams(), eventHandler, adminEventHandler);
        }

        public TopicInfo SubscribeEx(string topic, OpenTopicParams openParams, EventHandler<TopicEventArgs> eventHandler, EventHandler<AdminEventArgs> adminEventHandler = null)
        {
            var request = new Msg.Request();
            request.Subscribe = new Msg.Subscribe()
            {
                SessionId = SessionId,
                Topic = topic,
                Id = Id,
                OpenTopicParams = new Msg.OpenTopicParams()
                {
                    IsCloseEnd = openParams.IsCloseEnd,
                    NumOfParticipants = openParams.NumOfParticipants,
                    NoEcho = openParams.NoEcho,
                    IsOwner = openParams.IsOwner,
                    OpenMode = (Msg.OpenTopicMode)openParams.OpenMode
                }
            };

            // The handlers are in place before the broker can forward anything; a refusal puts
            // back those the topic had before.
            var previous = FindHandlers(topic);
            lock (d_handlers)
            {
                // A topic holds one handler pair at a time, so this replaces whatever was
                // registered for it.
                d_handlers[topic] = Tuple.Create(eventHandler, adminEventHandler);
            }
            try
            {
                return ToTopicInfo(Invoke(request).AdminEvent);
            }
            catch
            {
                lock (d_handlers)
                {
                    if (previous == null) d_handlers.Remove(topic);
                    else d_handlers[topic] = previous;
                }
                throw;
            }
        }

        public void Unsubscribe(string topic)
        {
            var request = new Msg.Request();
            request.Unsubscribe = new Msg.Unsubscribe() { SessionId = SessionId, Topic = topic, Id = Id };
            // The handlers are removed only after the broker accepts, so they stay if Invoke
            // throws. A push still queued on the dispatcher when they go is dropped, because
            // Deliver then finds none.
            Invoke(request);
            RemoveHandlers(topic);
        }

        public void CloseTopic(string topic)
        {
            var request = new Msg.Request();
            request.CloseTopic = new Msg.CloseTopic() { SessionId = SessionId, Topic = topic };
            Invoke(request);
            RemoveHandlers(topic);
        }

        public void Publish(TopicEvent topicEvent)
        {
            PublishTo(topicEvent, "");
        }

        public void PublishTo(TopicEvent topicEvent, string targetIds)
        {
            var request = new Msg.Request();
            // An event without its own session id goes out under the client's session, and a null
            // topic, target or content becomes an empty string.
            request.Publish = new Msg.Publish()
            {
                SessionId = string.IsNullOrEmpty(topicEvent.SessionId) ? SessionId : topicEvent.SessionId,
                Topic = topicEvent.Topic ?? "",
                PublisherId = Id,
                TargetId = targetIds ?? "",
                Content = topicEvent.Content ?? ""
            };
            Invoke(request);
        }

        public void Disconnect()
        {
            // Null when Connect never ran; Connection.Close returns early after the first close,
            // so repeated calls do nothing more.
            if (d_connection != null)
            {
                d_connection.Dispose();
            }
        }

        public void Dispose()
        {
            Disconnect();
        }

        public void OnRequestArrived(IServiceEndPoint sender, RequestArrivedEventArgs args)
        {
            Msg.Request msg = ((EventBusRequest)args.Request).Msg;
            // Only the message is captured, and the handler runs later in Deliver, so this
            // callback returns as soon as the work is queued.
            d_dispatcher.EnqueueCallback(new CallbackWorkItem() { Callback = (s, e) => Deliver(msg) });
        }

        public void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args)
        {
            // Connected is never set from here; any other status marks the client NotConnected,
            // and SetStatus raises the event only on an actual change.
            if (args.Status != EndPointStatus.Connected)
            {
                SetStatus(EventEndPointStatus.NotConnected);
            }
        }

        private void Deliver(Msg.Request msg)
        {
            switch (msg.GetSelectionId())
            {
                case Msg.Request.SelectionId.Publish:
                    Msg.Publish publish = msg.Publish;
                    // A topic with no entry, or with a null event handler, drops the event without
                    // a trace.
                    var handler = FindHandlers(publish.Topic)?.Item1;
                    handler?.Invoke(this, new TopicEventArgs(new TopicEvent()
                    {
                        SessionId = publish.SessionId,
                        Topic = publish.Topic,
                        PublisherId = publish.PublisherId,
                        TargetId = publish.TargetId,
                        Content = publish.Content
                    }));
                    break;
                case Msg.Request.SelectionId.AdminEvent:
                    var adminHandler = FindHandlers(msg.AdminEvent.Topic)?.Item2;
                    // ToAdminEvent throws ArgumentException for an unknown event type name, and it
                    // does so inside the dispatcher callback rather than to any caller.
                    adminHandler?.Invoke(this, new AdminEventArgs(ToAdminEvent(msg.AdminEvent)));
                    break;
                default:
                    // Requests other than Publish and AdminEvent are only traced.
                    Trace.WriteLine($"[eventbus] client {Id} ignored {msg.GetSelectionId()} from broker");
                    break;
            }
        }

        /// <summary>
        /// Sends the request and waits for its response.
        /// </summary>
        /// <exception cref="InvalidOperationException">The broker answered with a non-zero code;
        /// the message is its description.</exception>
        private Msg.Response Invoke(Msg.Request request)
        {
            var response = ((EventBusResponse)d_endpoint.InvokeRequest(new EventBusRequest(request))).Msg;
            // Only a GenericResponse is checked for a code; other kinds are returned as they are,
            // and each caller reads the member it expects.
            if (response.GetSelectionId() == Msg.Response.SelectionId.GenericResponse && response.GenericResponse.Code != 0)
            {
                throw new InvalidOperationException(response.GenericResponse.Description);
            }
            return response;
        }

        private Tuple<EventHandler<TopicEventArgs>, EventHandler<AdminEventArgs>> FindHandlers(string topic)
        {
            lock (d_handlers)
            {
                Tuple<EventHandler<TopicEventArgs>, EventHandler<AdminEventArgs>> handlers;
                d_handlers.TryGetValue(topic, out handlers);
                return handlers;
            }
        }

        private void RemoveHandlers(string topic)
        {
            lock (d_handlers)
            {
                d_handlers.Remove(topic);
            }
        }

        private void SetStatus(EventEndPointStatus status)
        {
            // Setting the status it already has raises no event.
            if (Status == status)
            {
                return;
            }
            Status = status;
            // The event is raised on whichever thread changed the status: Connect's caller for
            // Connected, the endpoint's status callback for NotConnected.
            OnStatusChanged?.Invoke(this, new EventEndPointStatusArgs(status));
        }

        private static TopicInfo ToTopicInfo(Msg.AdminEvent adminEvent)
        {
            // For example, NumOfParticipants "2" and IsReady "true" give 2 and true. A missing key
            // throws KeyNotFoundException and a malformed value throws FormatException.
            IDictionary<string, string> properties = ToAdminEvent(adminEvent).Properties;
            return new TopicInfo()
            {
                SessionId = adminEvent.SessionId,
                Topic = adminEvent.Topic,
                Owner = properties["Owner"],
                IsCloseEnd = bool.Parse(properties["IsCloseEnd"]),
                NumOfParticipants = int.Parse(properties["NumOfParticipants"]),
                NoEcho = bool.Parse(properties["NoEcho"]),
                IsReady = bool.Parse(properties["IsReady"])
            };
        }

        private static AdminEvent ToAdminEvent(Msg.AdminEvent adminEvent)
        {
            // Null properties give an empty dictionary, and a repeated property name makes
            // ToDictionary throw ArgumentException.
            return new AdminEvent()
            {
                EventType = AdminEventUtil.FromString(adminEvent.EventType),
                SessionId = adminEvent.SessionId,
                Topic = adminEvent.Topic,
                Properties = (adminEvent.Properties ?? new List<Msg.Property>()).ToDictionary(p => p.Name, p => p.Value)
            };
        }

        private Connection d_connection;
        private IServiceEndPoint d_endpoint;
        private readonly ThreadNeutralDispatcher d_dispatcher = new ThreadNeutralDispatcher(true);
        /// <summary>
        /// Every access locks the dictionary itself, because it is used both by the threads that
        /// call Subscribe or Unsubscribe and by the dispatcher running Deliver.
        /// </summary>
        private readonly Dictionary<string, Tuple<EventHandler<TopicEventArgs>, EventHandler<AdminEventArgs>>> d_handlers
            = new Dictionary<string, Tuple<EventHandler<TopicEventArgs>, EventHandler<AdminEventArgs>>>();
    }
}
