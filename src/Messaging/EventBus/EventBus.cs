/*
 * Runs a message broker over a named pipe. EventBus.StartBroker builds an EventBusBroker that
 * listens on a pipe named after the OS session and the domain, and EventBus.Connect points an
 * EventBusClient at the same name. The broker takes each request in OnRequestArrived, sends it to
 * a handler chosen by the message's selection id, and replies with a response that carries the
 * request's correlation id. ClientManager maps each connected endpoint to a Client with a unique
 * id, and Client uses that endpoint to push published messages and join, leave, ready and close
 * admin events one-way. Topic and subscription state lives in TopicManager and
 * SubscriptionManager, and each handler that touches the three managers does so under the broker's
 * single lock. When an endpoint disconnects, the broker removes its subscriptions, closes the
 * topics it owns and drops topics that have no subscribers left.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Talrotro.Messaging;
using Talrotro.Messaging.EventBus;

namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// Represent connected client.
    /// </summary>
    internal class Client : IDisposable
    {
        /// <summary>
        /// Stores the class id exactly as passed, which may be null or empty, while clientId is the
        /// unique id that ClientManager assigned; the endpoint is the connection used for every
        /// later send.
        /// </summary>
        public Client(string clientClassId, string clientId, IServiceEndPoint endpoint)
        {
            ClientClassId = clientClassId;
            ClientId = clientId;
            d_endpoint = endpoint;
        }

        /// <summary>
        /// Id of the client class.
        /// </summary>
        public string ClientClassId
        {
            get;
            private set;
        }

        /// <summary>
        /// Id of the client instance.
        /// </summary>
        public string ClientId
        {
            get;
            private set;
        }

        /// <summary>
        /// Publish ad-hoc message to this client.
        /// </summary>
        /// <param name="msg"></param>
        public void Publish(Msg.Request msg)
        {
            // Wraps the already-decoded request in a new EventBusRequest and sends it one-way,
            // with no reply awaited; any exception is traced and swallowed, so a broker loop
            // publishing to many subscribers keeps going when one send fails.
            try
            {
                var eReq = new EventBusRequest(msg);

                // Pass/forward this published message to client as-is.
                d_endpoint.SendOneWayRequest(eReq);
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"[eventbus] Client::Publish unexpected error - {ex.ToString()}");
            }
        }

        /// <summary>
        /// Notify this client about another client's joining of this topic.
        /// </summary>
        /// <param name="topic">Topic about which we notify this client.</param>
        /// <param name="fromClient">Client that just joined the topic.</param>
        public void NotifyJoin(Topic topic, Client fromClient)
        {
            try
            {
                // Each notification starts from an empty EventBusRequest and fills its Msg with an
                // AdminEvent that carries the topic's session and topic ids; the joining client's
                // id travels as a "ClientId" property so receivers can tell who joined.
                var eReq = new EventBusRequest();

                var adminEvent = new Msg.AdminEvent()
                {
                    EventType = AdminEventUtil.ToString(AdminEventType.JOIN),
                    SessionId = topic.SessionId,
                    Topic = topic.TopicId,
                };
                adminEvent.Properties.Add(new Msg.Property() { Name = "ClientId", Value = fromClient.ClientId });

                eReq.Msg.AdminEvent = adminEvent;

                d_endpoint.SendOneWayRequest(eReq);
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"[eventbus] Client::NotifyJoin unexpected error - {ex.ToString()}");
            }
        }

        /// <summary>
        /// Notify this client about another client's leaving of this topic.
        /// </summary>
        /// <param name="topic">Topic about which we notify this client.</param>
        /// <param name="fromClient">Client that just left the topic.</param>
        public void NotifyLeave(Topic topic, Client fromClient)
        {
            try
            {
                // Same shape as NotifyJoin but with LEAVE; fromClient is the client that
                // unsubscribed or whose connection dropped.
                var eReq = new EventBusRequest();

                var adminEvent = new Msg.AdminEvent()
                {
                    EventType = AdminEventUtil.ToString(AdminEventType.LEAVE),
                    SessionId = topic.SessionId,
                    Topic = topic.TopicId,
                };
                adminEvent.Properties.Add(new Msg.Property() { Name = "ClientId", Value = fromClient.ClientId });

                eReq.Msg.AdminEvent = adminEvent;

                d_endpoint.SendOneWayRequest(eReq);
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"[eventbus] Client::NotifyLeave unexpected error - {ex.ToString()}");
            }
        }

        /// <summary>
        /// Notify closed or ready topic.
        /// </summary>
        public void NotifyReady(Topic topic)
        {
            try
            {
                // TOPIC_READY carries only the session and topic, with no ClientId property; the
                // broker sends it when the last missing participant of a CloseEnd topic
                // subscribes.
                var eReq = new EventBusRequest();

                var adminEvent = new Msg.AdminEvent()
                {
                    EventType = AdminEventUtil.ToString(AdminEventType.TOPIC_READY),
                    SessionId = topic.SessionId,
                    Topic = topic.TopicId,
                };

                eReq.Msg.AdminEvent = adminEvent;

                d_endpoint.SendOneWayRequest(eReq);
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"[eventbus] Client::NotifyReady unexpected error - {ex.ToString()}");
            }
        }

        /// <summary>
        /// Sends TOPIC_CLOSE with the closing client's id; the broker calls this for each other
        /// valid subscriber before it deletes the topic's subscriptions and closes the topic.
        /// </summary>
        public void NotifyClose(Topic topic, Client fromClient)
        {
            try
            {
                var eReq = new EventBusRequest();

                var adminEvent = new Msg.AdminEvent()
                {
                    EventType = AdminEventUtil.ToString(AdminEventType.TOPIC_CLOSE),
                    SessionId = topic.SessionId,
                    Topic = topic.TopicId,
                };
                adminEvent.Properties.Add(new Msg.Property() { Name = "ClientId", Value = fromClient.ClientId });

                eReq.Msg.AdminEvent = adminEvent;

                d_endpoint.SendOneWayRequest(eReq);
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"[eventbus] Client::NotifyClose unexpected error - {ex.ToString()}");
            }
        }

        /// <summary>
        /// Only sets the flag; the endpoint is not closed here. Afterwards IsValid is false, and
        /// broker loops skip this client when they reach it through a subscription.
        /// </summary>
        public void Dispose()
        {
            d_disposed = true;
        }

        /// <summary>
        /// Indicate whether this client connection is validly connected.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return !d_disposed;
            }
        }

        /// <summary>
        /// Connection this client was created for; every outgoing publish and admin message goes
        /// through it.
        /// </summary>
        private IServiceEndPoint d_endpoint;
        private bool d_disposed = false;
    }

    /// <summary>
    /// Represent a set of clients connected to event bus broker.
    /// </summary>
    internal class ClientManager : IDisposable
    {
        /// <summary>
        /// Looks the client up by its connection. With throwIfNull left true, an unknown endpoint
        /// raises KeyNotFoundException, which OnRequestArrived turns into a Code -1 response.
        /// </summary>
        public Client FindClient(IServiceEndPoint endpoint, bool throwIfNull = true)
        {
            Client client = null;
            if (d_clientsByConn.TryGetValue(endpoint, out client))
            {
                return client;
            }
            else
            {
                if (throwIfNull)
                {
                    throw new KeyNotFoundException();
                }

                return null;
            }
        }

        public Client CreateClient(IServiceEndPoint endpoint, string clientClassId)
        {
            string safeClientClassId = clientClassId;
            // A null or empty class id falls back to "UNKNOWN" for building the id only; the
            // Client still receives the raw value as its ClientClassId.
            if (string.IsNullOrEmpty(safeClientClassId))
            {
                safeClientClassId = "UNKNOWN";
            }

            string clientId = safeClientClassId;

            // ensure unique clientId
            int index = 1;
            // Appends a counter until the id is free, and the lookup ignores case. For class
            // "Viewer" with "Viewer" and "Viewer-1" taken: "Viewer" is in use, "Viewer-1" is tried
            // (index becomes 2) and is in use, then "Viewer-2" is tried (index 3) and is free.
            while (d_clientsById.ContainsKey(clientId))
            {
                clientId = string.Format("{0}-{1}", safeClientClassId, index++);
            }

            //use alternated client id
            if (index > 1)
            {
                safeClientClassId = clientId;
            }

            var client = new Client(clientClassId, safeClientClassId, endpoint);

            // Both maps receive the same client so that lookups by id and by connection agree;
            // Dictionary.Add throws ArgumentException if this endpoint already has a client.
            d_clientsById.Add(safeClientClassId, client);
            d_clientsByConn.Add(endpoint, client);

            return client;
        }

        /// <summary>
        /// Unknown endpoints are ignored. The client is removed from both maps and then disposed,
        /// which leaves IsValid false for any subscription that still refers to it.
        /// </summary>
        public void RemoveClient(IServiceEndPoint endpoint)
        {
            Client client = null;
            if (d_clientsByConn.TryGetValue(endpoint, out client))
            {
                d_clientsByConn.Remove(endpoint);
                d_clientsById.Remove(client.ClientId);

                client.Dispose();
            }
        }

        public void Clear()
        {
            // Disposes every client before emptying the maps, so references held by subscriptions
            // read as invalid.
            foreach (var client in d_clientsById.Values)
            {
                client.Dispose();
            }

            d_clientsByConn.Clear();
            d_clientsById.Clear();
        }

        public void Dispose()
        {
            Clear();
        }

        public StringBuilder print(StringBuilder sb)
        {
            // Writes one line per client, indented two spaces, for example "  Viewer-1
            // class=Viewer"; it takes no lock itself.
            foreach (var client in d_clientsById.Values)
            {
                sb.AppendLine($"  {client.ClientId} class={client.ClientClassId}");
            }
            return sb;
        }

        /// <summary>
        /// d_clientsById compares ids case-insensitively, so "viewer" and "Viewer" count as the
        /// same id when CreateClient checks for uniqueness.
        /// </summary>
        private Dictionary<IServiceEndPoint, Client> d_clientsByConn = new Dictionary<IServiceEndPoint, Client>();
        private Dictionary<string, Client> d_clientsById = new Dictionary<string, Client>(StringComparer.OrdinalIgnoreCase);
    }

    //------------------------------------

    public static class EventBus
    {
        /// <summary>
        /// Start an EventBus broker.
        /// </summary>
        /// <param name="domain">Communication domain that broker use to connect to clients.</param>
        /// <param name="enableMsgTrace">Trace every message.</param>
        /// <returns></returns>
        public static IEventBroker StartBroker(string domain, bool enableMsgTrace = false)
        {
            // Broker and clients must derive the same pipe name, so both go through GetPipeName.
            // In OS session 1 with domain "alpha" the pipe is "1:alpha", so processes in another
            // login session derive a different name.
            var pipeName = GetPipeName(domain);

            var broker = new EventBusBroker(pipeName, enableMsgTrace);
            // Start registers the request listener and starts accepting connections before the
            // broker is returned.
            broker.Start();

            return broker;
        }

        /// <summary>
        /// Connect to EventBus broker.
        /// </summary>
        /// <param name="domain">Communication domain that client use to connect to broker.</param>
        /// <param name="sessionId">Session related to the domain.</param>
        /// <param name="clientClassId">Client class id.</param>
        /// <param name="enableMsgTrace">Trace every message.</param>
        /// <returns></returns>
        public static IEventEndPoint Connect(string domain, string sessionId, string clientClassId, bool enableMsgTrace = false)
        {
            var client = new EventBusClient();
            // Connects with the same session-scoped pipe name as the broker; sessionId is a
            // separate value carried in messages, not the OS session used in the pipe name.
            client.Connect(GetPipeName(domain), sessionId, clientClassId, enableMsgTrace);

            return client;
        }

        //--------

        static string GetPipeName(string domain)
        {
            // NOTE: use "[session id]:[domain]" as pipe name
            return $"{Process.GetCurrentProcess().SessionId}:{domain}";
        }
    }

    /// <summary>
    /// Server side of the bus: owns the pipe server, receives requests and endpoint status changes
    /// through IServiceEndPointEventListener, and keeps the client, topic and subscription
    /// managers.
    /// </summary>
    internal class EventBusBroker : IEventBroker, IDisposable, IServiceEndPointEventListener
    {
        private ConnectionServer d_server;
        private ClientManager d_clients = new ClientManager();
        private TopicManager d_topics = new TopicManager();
        private SubscriptionManager d_subscriptions = new SubscriptionManager();
        /// <summary>
        /// Handlers take this lock around every use of the three managers, so their state changes
        /// for one request at a time.
        /// </summary>
        private object d_lock = new object();
        private bool d_enableMsgTrace;

        public EventBusBroker(string pipeName, bool enableMsgTrace)
        {
            d_enableMsgTrace = enableMsgTrace;

            // prepare broker info
            var processId = Process.GetCurrentProcess().Id;
            // For example, pipe "1:alpha" in process 4242 gives "1:alpha:4242"; this id goes back
            // to clients in each ConnectResponse.
            BrokerId = $"{pipeName}:{processId}";

            // create & start server with listening pipe connection
            var connInfo = new ConnectionInfo()
            {
                Type = ConnectionType.NamedPipe,
                Mode = ConnectionMode.Server,
                PipeInfo = new NamedPipeConnectionInfo()
                {
                    PipeName = pipeName,  // NOTE: it is not 100% sure that client can access this named pipe.
                    AllowAllUsers = true
                }
            };
            // note: ConnectionServer is thread-safe
            d_server = new ConnectionServer(connInfo);
        }

        public string BrokerId
        {
            get;
            private set;
        }

        public void Start()
        {
            // NOTE: this is server-side serializer()/deserializer(). Clients may use different serializer()/deserializer() specified by themselves.
            var msgFactory = new EventBusServiceMsgFactory();
            // Registers this broker and the server-side message factory under an empty name before
            // Start, so the server already has a handler when it begins accepting.
            d_server.SetEventListener(string.Empty, this, msgFactory);
            d_server.Start();
        }

        public void Stop()
        {
            // Stop and Dispose do the same work.
            Dispose();
        }

        public StringBuilder print(StringBuilder sb)
        {
            // Reads the managers without taking d_lock; OnQueryBrokerInfo calls it while holding
            // the lock.
            sb.AppendLine("=== EventBus Broker: " + BrokerId);

            sb.AppendLine("Topics:");
            d_topics.print(sb);

            sb.AppendLine("Clients:");
            d_clients.print(sb);

            sb.AppendLine("Subscriptions:");
            d_subscriptions.print(sb);

            return sb;
        }

        public void Dispose()
        {
            lock (d_lock)
            {
                // Under the lock, clients are disposed and cleared and topics are cleared, then
                // the server is disposed.
                d_clients.Clear();
                d_topics.Clear();

                d_server.Dispose();
            }
        }

        //--------------

        public void OnRequestArrived(IServiceEndPoint endpoint, RequestArrivedEventArgs args)
        {
            // pickup request and its selection id
            var eReq = (EventBusRequest)args.Request;
            // args.Request is cast to EventBusRequest; its Msg is a union whose selection id picks
            // the handler below.
            var req = eReq.Msg;

            EventBusResponse resp = null;
            try
            {
                switch (req.GetSelectionId())
                {
                    case Msg.Request.SelectionId.Connect:
                        resp = OnConnect(req, endpoint);
                        break;
                    case Msg.Request.SelectionId.Publish:
                        resp = OnPublish(req, endpoint);
                        break;
                    case Msg.Request.SelectionId.Subscribe:
                        resp = OnSubscribe(req, endpoint);
                        break;
                    case Msg.Request.SelectionId.Unsubscribe:
                        resp = OnUnsubscribe(req, endpoint);
                        break;
                    case Msg.Request.SelectionId.CloseTopic:
                        resp = OnCloseTopic(req, endpoint);
                        break;
                    case Msg.Request.SelectionId.AdminEvent:
                        resp = OnAdminEvent(req, endpoint);
                        break;

                    default:
                        // Unknown selection ids throw, so they get the same error response as a
                        // failing handler.
                        throw new ApplicationException($"Message not supported - {req.GetSelectionId()}");
                }
            }
            catch (Exception ex)
            {
                // Any exception from a handler, such as KeyNotFoundException for an endpoint that
                // never sent Connect, becomes a GenericResponse with Code -1 and the full
                // exception text as Description.
                resp = new EventBusResponse();
                resp.Msg.GenericResponse = new Msg.GenericResponse()
                {
                    Code = -1,
                    Description = ex.ToString() ?? "",
                };
            }

            try
            {
                // respond if valid
                if (resp != null)
                {
                    // Copying the correlation id lets the requester match this response to its
                    // pending request.
                    resp.CorrelationId = eReq.CorrelationId;

                    // response to requester
                    endpoint.SendResponse(resp);
                }
            }
            catch (Exception ex)
            {
                // Send failures are only traced; nothing propagates back to the server.
                Trace.WriteLine($"[eventbus] {ex.ToString()}");
            }
        }

        EventBusResponse OnConnect(Msg.Request msg, IServiceEndPoint endpoint)
        {
            var req = msg.Connect;

            var clientClassId = req.Id;
            Client client = null;
            // Per-endpoint message tracing follows the broker-wide setting.
            endpoint.EnableMsgTrace = d_enableMsgTrace;

            lock (d_lock)
            {
                // Runs under the lock so the uniqueness check and the insert in CreateClient
                // happen as one step.
                client = d_clients.CreateClient(endpoint, clientClassId);
            }

            // response
            var response = new EventBusResponse();
            // Tells the client its assigned id, which may carry a "-N" suffix, together with the
            // broker id.
            response.Msg.ConnectResponse = new Msg.ConnectResponse()
            {
                Id = client.ClientId,
                BrokerId = this.BrokerId,
            };

            return response;
        }

        EventBusResponse OnPublish(Msg.Request msg, IServiceEndPoint endpoint)
        {
            var req = msg.Publish;

            var sessionId = req.SessionId;
            var topicId = req.Topic;
            var targetId = req.TargetId;
            // A non-empty TargetId makes this a directed publish filtered by Match; an empty one
            // goes to every subscriber.
            bool isDirectedPub = targetId.Length > 0;

            lock (d_lock)
            {
                var client = d_clients.FindClient(endpoint);

                // Passing false makes a missing topic come back as null, so a publish to an
                // unopened topic is only traced and is still answered with code 0.
                var topic = d_topics.FindTopic(sessionId, topicId, false);
                if (topic != null)
                {
                    // CloseEnd topics have two gates: the publisher must hold a subscription, and
                    // the number of subscriptions must have reached NumOfParticipants. With 3
                    // participants and 2 subscribers, a publish is rejected until the third
                    // subscribes.
                    if (topic.IsCloseEnd)
                    {
                        // NOTE: we block illegal participant's publish for CloseEnd topic,
                        // in order to prevent malicious subscription with fake clientId.
                        var sub = d_subscriptions.FindSubscription(topic.InternalTopicId, client.ClientId);
                        if (sub == null)
                        {
                            throw new InvalidOperationException($"Publish rejected: only subscribers of CloseEnd topic can publish");
                        }

                        //check closed topic - by subscription
                        var existingSubs = d_subscriptions.FindSubscriptionsByInternalTopicId(topic.InternalTopicId);
                        if (existingSubs.Count < topic.NumOfParticipants)
                        {
                            throw new InvalidOperationException($"Publish rejected: CloseEnd topic is not ready yet");
                        }
                    }

                    //publish to all clients (subscribers)
                    var subscriptions = d_subscriptions.FindSubscriptionsByInternalTopicId(topic.InternalTopicId);
                    foreach (var sub in subscriptions)
                    {
                        // Subscriptions whose IsValid is false receive nothing.
                        if (sub.IsValid)
                        {
                            var toClient = sub.Client;

                            //IMPROVE: publish to client so that it is easy to exclude certain client
                            if (isDirectedPub)
                            {
                                // Match compares ids case-sensitively, while client ids were made
                                // unique ignoring case.
                                if (!Match(toClient.ClientId, targetId)) continue;
                            }

                            // With NoEcho the publisher never receives its own message, even when
                            // its id is listed in TargetId.
                            if (topic.NoEcho && toClient == client) continue;

                            // Forwards the original request message unchanged, so receivers see
                            // the sender's session, topic and target fields.
                            toClient.Publish(msg);
                        }
                    }
                }
                else
                {
                    Trace.WriteLine($"[eventbus] Publish ignored because no topic opened for sessionId={sessionId}, topic={topicId}");
                }
            }

            return BuildGenericResponse(0, $"Publish Succeed");
        }

        EventBusResponse OnSubscribe(Msg.Request msg, IServiceEndPoint endpoint)
        {
            var req = msg.Subscribe;

            var sessionId = req.SessionId;
            var topicId = req.Topic;
            // A missing OpenTopicParams is replaced with a default instance so OpenTopic always
            // receives an object.
            var openTopicParams = req.OpenTopicParams ?? new Msg.OpenTopicParams();

            lock (d_lock)
            {
                var client = d_clients.FindClient(endpoint);

                var topic = d_topics.OpenTopic(sessionId, topicId, openTopicParams, client);

                // Read before the new subscription is added, so the counts below include only
                // earlier subscribers.
                var subscriptions = d_subscriptions.FindSubscriptionsByInternalTopicId(topic.InternalTopicId);

                bool triggerReady = false;
                if (topic.IsCloseEnd)
                {
                    //check closed topic - by subscription
                    if (subscriptions.Count >= topic.NumOfParticipants)
                    {
                        throw new InvalidOperationException($"subscription to topic '{topicId}' rejected - CloseEnd topic reached num of participants ({topic.NumOfParticipants})");
                    }
                    else if (subscriptions.Count == (topic.NumOfParticipants - 1))
                    {
                        topic.IsReady = true;
                        triggerReady = true;
                    }
                }
                // Created only after the CloseEnd checks pass, so a rejected subscriber is never
                // added.
                d_subscriptions.CreateSubscription(topic, client);

                //notify all the other clients from single publisher
                foreach (var sub in subscriptions)
                {
                    var toClient = sub.Client;
                    if (toClient.IsValid)
                    {
                        if (toClient != client)
                        {
                            toClient.NotifyJoin(topic, client);
                            if (triggerReady)
                            {
                                toClient.NotifyReady(topic);
                            }
                        }
                    }
                }

                // Built inside the lock, so IsReady already reflects this subscription.
                return BuildTopicInfoResponse(topic);
            }
        }

        EventBusResponse OnUnsubscribe(Msg.Request msg, IServiceEndPoint endpoint)
        {
            var req = msg.Unsubscribe;

            var sessionId = req.SessionId;
            var topicId = req.Topic;

            lock (d_lock)
            {
                var client = d_clients.FindClient(endpoint);
                var topic = d_topics.FindTopic(sessionId, topicId);

                //remove subscription
                d_subscriptions.RemoveSubscription(topic.InternalTopicId, client.ClientId);

                //if topic is CloseEnd, we should keep the topic.

                if (topic.IsCloseEnd && topic.IsReady)
                {
                    // IMPROVE: we might keep ready status for some time (x min?), in case of queued publication 
                    // before the topic is actually closed. It is also possible to publish only failed packet
                    // (being published by the leaving participant).
                    topic.IsReady = false;
                }

                //let existing subscribers know somebody left the topic.
                var subscriptions = d_subscriptions.FindSubscriptionsByInternalTopicId(topic.InternalTopicId);
                // Subscriptions are read again after the removal; the leaving client is also
                // skipped explicitly.
                foreach (var sub in subscriptions)
                {
                    var toClient = sub.Client;
                    if (toClient.IsValid)
                    {
                        if (toClient == client) continue;

                        toClient.NotifyLeave(topic, client);
                    }
                }

                //NOTE: CloseEnd topic should be cleaned by its owner
                if (topic.Owner == client.ClientId)
                {
                    CloseTopic(topic, client);
                }
            }

            return BuildGenericResponse(0, $"Unsubscribe '{topicId}' succeed");
        }

        EventBusResponse OnCloseTopic(Msg.Request msg, IServiceEndPoint endpoint)
        {
            var req = msg.CloseTopic;

            var sessionId = req.SessionId;
            var topicId = req.Topic;

            lock (d_lock)
            {
                var fromClient = d_clients.FindClient(endpoint);
                var topic = d_topics.FindTopic(sessionId, topicId);

                // Any connected client may close the topic; no owner check is made here.
                CloseTopic(topic, fromClient);
            }

            return BuildGenericResponse(0, $"CloseTopic '{topicId}' succeed");
        }

        /// <summary>
        /// Shared by explicit close, owner unsubscribe and owner disconnect. Notifications go out
        /// before the subscriptions are removed, because the list of recipients comes from those
        /// subscriptions.
        /// </summary>
        void CloseTopic(Topic topic, Client fromClient)
        {
            // reset flag
            topic.IsReady = false;

            // notify all connected clients about closing
            var subscriptions = d_subscriptions.FindSubscriptionsByInternalTopicId(topic.InternalTopicId);
            foreach (var sub in subscriptions)
            {
                var toClient = sub.Client;
                if (toClient.IsValid && toClient != fromClient)
                {
                    toClient.NotifyClose(topic, fromClient);
                }
            }

            // clear all
            d_subscriptions.RemoveSubscriptionsByInternalTopicId(topic.InternalTopicId);
            d_topics.CloseTopic(topic.SessionId, topic.TopicId);
        }

        EventBusResponse OnAdminEvent(Msg.Request msg, IServiceEndPoint endpoint)
        {
            var req = msg.AdminEvent;

            // Only the two query types are handled; any other type throws and is answered with
            // Code -1.
            var eventType = AdminEventUtil.FromString(req.EventType);
            switch (eventType)
            {
                case AdminEventType.QUERY_TOPIC:
                    return OnQueryTopicInfo(msg, endpoint);

                case AdminEventType.QUERY_BROKER:
                    return OnQueryBrokerInfo(msg, endpoint);

                default:
                    throw new InvalidOperationException($"AdminEvent '{eventType}' not supported");
            }
        }

        EventBusResponse OnQueryTopicInfo(Msg.Request msg, IServiceEndPoint endpoint)
        {
            var req = msg.AdminEvent;

            var sessionId = req.SessionId;
            var topicId = req.Topic;

            lock (d_lock)
            {
                // Requires the endpoint to have connected, since FindClient throws
                // KeyNotFoundException otherwise.
                var client = d_clients.FindClient(endpoint);
                var topic = d_topics.FindTopic(sessionId, topicId);

                return BuildTopicInfoResponse(topic);
            }
        }

        EventBusResponse OnQueryBrokerInfo(Msg.Request msg, IServiceEndPoint endpoint)
        {
            var response = new EventBusResponse();
            // QUERY_BROKER needs no registered client; the reply is a BROKER_INFO event whose
            // single "print" property holds the whole dump of topics, clients and subscriptions.
            response.Msg.AdminEvent = new Msg.AdminEvent()
            {
                EventType = AdminEventUtil.ToString(AdminEventType.BROKER_INFO)
            };

            lock (d_lock)
            {
                var sb = new StringBuilder();
                print(sb);

                response.Msg.AdminEvent.Properties.Add(new Msg.Property() { Name = "print", Value = sb.ToString() });
            }

            return response;
        }

        public void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args)
        {
            try
            {
                // Only Disconnected and Faulted trigger cleanup; other statuses are ignored.
                // Exceptions, such as KeyNotFoundException for an endpoint that never connected,
                // are only traced.
                switch (args.Status)
                {
                    case EndPointStatus.Disconnected:
                    case EndPointStatus.Faulted:
                        OnEndPointDisconnected(sender);
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"[eventbus] {ex.ToString()}");
            }
        }

        private void OnEndPointDisconnected(IServiceEndPoint endpoint)
        {
            lock (d_lock)
            {
                var client = d_clients.FindClient(endpoint);

                //remove subscription
                var mySubs = d_subscriptions.FindSubscriptionsByClientId(client.ClientId);
                // For each topic the client was subscribed to, the other subscribers get LEAVE,
                // and the topic is closed if this client owned it.
                foreach (var sub in mySubs)
                {
                    var topic = sub.Topic;
                    // Topics whose IsValid is false are skipped.
                    if (topic.IsValid)
                    {
                        //close circle
                        if (topic.IsCloseEnd && topic.IsReady)
                        {
                            // A ready CloseEnd topic loses a participant here, just as in
                            // OnUnsubscribe.
                            topic.IsReady = false;
                        }

                        var subscriptions = d_subscriptions.FindSubscriptionsByInternalTopicId(topic.InternalTopicId);
                        foreach (var topicSub in subscriptions)
                        {
                            var toClient = topicSub.Client;
                            if (toClient.IsValid && toClient != client)
                            {
                                toClient.NotifyLeave(topic, client);
                            }
                        }

                        if (topic.Owner == client.ClientId)
                        {
                            CloseTopic(topic, client);
                        }
                    }
                }

                // The client's remaining subscriptions are removed, then the client is removed and
                // disposed, and GC closes topics left with no subscriptions.
                d_subscriptions.RemoveSubscriptionsByClientId(client.ClientId);
                d_clients.RemoveClient(endpoint);

                GC();
            }
        }

        /// <summary>
        /// Closes every topic with zero subscriptions, for example a topic whose only subscriber
        /// was the client that just disconnected.
        /// </summary>
        private void GC()
        {
            foreach (var topic in d_topics.GetTopics())
            {
                if (d_subscriptions.FindSubscriptionsByInternalTopicId(topic.InternalTopicId).Count == 0)
                {
                    d_topics.CloseTopic(topic.SessionId, topic.TopicId);
                }
            }
        }

        private EventBusResponse BuildGenericResponse(int code, string desc)
        {
            var response = new EventBusResponse();
            // Handlers use code 0 for success; OnRequestArrived builds its own Code -1 response on
            // failure.
            response.Msg.GenericResponse = new Msg.GenericResponse()
            {
                Code = code,
                Description = desc
            };

            return response;
        }

        /// <summary>
        /// Values are turned into strings by interpolation, so a bool reads "True" or "False" and
        /// NumOfParticipants is a decimal number.
        /// </summary>
        private EventBusResponse BuildTopicInfoResponse(Topic topic)
        {
            //response
            var adminEvent = new Msg.AdminEvent()
            {
                EventType = AdminEventUtil.ToString(AdminEventType.TOPIC_INFO),
                SessionId = topic.SessionId,
                Topic = topic.TopicId,

                Properties = new List<Msg.Property>()
                {
                    new Msg.Property() { Name = "Owner", Value = topic.Owner },
                    new Msg.Property() { Name = "IsCloseEnd", Value = $"{topic.IsCloseEnd}" },
                    new Msg.Property() { Name = "NumOfParticipants", Value = $"{topic.NumOfParticipants}" },
                    new Msg.Property() { Name = "NoEcho", Value = $"{topic.NoEcho}" },
                    
                    new Msg.Property() { Name = "IsReady", Value = $"{topic.IsReady}" },
                }
            };

            var response = new EventBusResponse();
            response.Msg.AdminEvent = adminEvent;

            return response;
        }

        static bool Match(string clientId, string targetIds)
        {
            // A null, empty or whitespace-only target list matches every client.
            if (string.IsNullOrWhiteSpace(targetIds)) return true;

            if (clientId == targetIds) return true;

            // Splits on commas and trims each token: targets "Viewer-1, Editor" match client
            // "Editor" because " Editor" trims to "Editor".
            var tokens = targetIds.Trim().Split(',');
            foreach (var token in tokens)
            {
                if (token.Trim() == clientId) return true;
            }

            return false;
        }
    }
}
