/*
 * Tests of the event bus. Each test instance starts a broker in a fresh domain, connects clients
 * to it and asserts on what reaches their handlers. Peer wraps an endpoint with two blocking
 * queues, one filled by the topic-event handler and one by the admin-event handler. NextEvent and
 * NextAdmin take from these queues in arrival order, waiting up to five seconds. Dispose closes
 * every client made through Connect before it stops the broker.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Talrotro.Messaging.EventBus;
using Msg = Talrotro.Messaging.EventBus.Msg;
using Xunit;

namespace Talrotro.Tests
{
    public class EventBusTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own domain and
        /// broker and cannot see another test's clients or topics.
        /// </summary>
        private readonly string _domain = "bus-" + Guid.NewGuid().ToString("N");
        private readonly IEventBroker _broker;
        /// <summary>
        /// Every endpoint from Connect is kept here so that Dispose can close it before the broker
        /// stops.
        /// </summary>
        private readonly List<IEventEndPoint> _clients = new List<IEventEndPoint>();

        public EventBusTests()
        {
            _broker = EventBus.StartBroker(_domain);
        }

        public void Dispose()
        {
            foreach (var client in _clients) client.Dispose();
            _broker.Stop();
        }

        /// <summary>A connected client and what reached its handlers.</summary>
        private class Peer
        {
            public IEventEndPoint EndPoint;
            public readonly BlockingCollection<TopicEvent> Events = new BlockingCollection<TopicEvent>();
            public readonly BlockingCollection<AdminEvent> Admin = new BlockingCollection<AdminEvent>();

            /// <summary>
            /// A default of new OpenTopicParams() compiles only because OpenTopicParams is a
            /// struct. Topic events go into Events and admin events into Admin.
            /// </summary>
            public void Subscribe(string topic, OpenTopicParams openParams = new OpenTopicParams())
            {
                EndPoint.SubscribeEx(topic, openParams, (s, e) => Events.Add(e.Event), (s, e) => Admin.Add(e.Event));
            }

            public TopicEvent NextEvent()
            {
                TopicEvent evt;
                // The take waits at most 5000 ms, so an event that never comes fails the test
                // instead of hanging it.
                Assert.True(Events.TryTake(out evt, 5000), "no event arrived");
                return evt;
            }

            public AdminEvent NextAdmin(AdminEventType type)
            {
                AdminEvent evt;
                Assert.True(Admin.TryTake(out evt, 5000), "no admin event arrived");
                // Only the oldest admin event is checked, so a test must take admin events in the
                // order the broker sends them. An unconsumed JOIN ahead of a LEAVE fails this
                // assertion.
                Assert.Equal(type, evt.EventType);
                return evt;
            }
        }

        private Peer Connect(string clientClassId, string session = "s1")
        {
            IEventEndPoint endPoint = EventBus.Connect(_domain, session, clientClassId);
            _clients.Add(endPoint);
            return new Peer { EndPoint = endPoint };
        }

        private static void Publish(Peer from, string topic, string content, string targets = null)
        {
            var evt = new TopicEvent { Topic = topic, Content = content };
            // With no targets the event goes to every subscriber. Otherwise targets is a
            // comma-separated list of client ids, such as "a,b".
            if (targets == null) from.EndPoint.Publish(evt);
            else from.EndPoint.PublishTo(evt, targets);
        }

        [Fact]
        public void TwoClients_ExchangeAPublishedEvent()
        {
            Peer a = Connect("app"), b = Connect("app");
            Assert.Equal("app", a.EndPoint.Id);
            // A second client of the same class gets the id with "-1" appended.
            Assert.Equal("app-1", b.EndPoint.Id);
            Assert.Equal(_broker.BrokerId, b.EndPoint.BrokerId);
            Assert.Equal("s1", b.EndPoint.SessionId);
            Assert.Equal(EventEndPointStatus.Connected, b.EndPoint.Status);

            a.Subscribe("news");
            b.Subscribe("news");
            Publish(a, "news", "hello");
            TopicEvent evt = b.NextEvent();
            Assert.Equal("hello", evt.Content);
            Assert.Equal("app", evt.PublisherId);
            Assert.Equal("news", evt.Topic);
            // The publisher is also subscribed and, with echo left on, gets its own event back.
            Assert.Equal("hello", a.NextEvent().Content);
        }

        [Fact]
        public void PublishTo_ReachesOnlyNamedClients_AndNoEchoSkipsPublisher()
        {
            Peer a = Connect("a"), b = Connect("b"), c = Connect("c");
            var noEcho = new OpenTopicParams { NoEcho = true };
            a.Subscribe("t", noEcho);
            b.Subscribe("t", noEcho);
            c.Subscribe("t", noEcho);
            Publish(a, "t", "for c", "c");
            // The list names a, but with NoEcho a, as the publisher, does not get it.
            Publish(a, "t", "for a and b", "a,b");
            Publish(a, "t", "for all");

            Assert.Equal("for c", c.NextEvent().Content);
            // b is not named in "c", so its first event is the one for "a,b", followed by the
            // broadcast.
            Assert.Equal("for a and b", b.NextEvent().Content);
            Assert.Equal("for all", b.NextEvent().Content);
            Assert.Equal("for all", c.NextEvent().Content);
            Assert.Empty(a.Events);
        }

        [Fact]
        public void CloseEndTopic_ReadyAtParticipantCount()
        {
            Peer a = Connect("a"), b = Connect("b"), c = Connect("c");
            var closeEnd = new OpenTopicParams { IsCloseEnd = true, NumOfParticipants = 2 };
            a.Subscribe("pair", closeEnd);
            // A close-end topic for two participants refuses a publish while only one has joined.
            var error = Assert.Throws<InvalidOperationException>(() => Publish(a, "pair", "too early"));
            Assert.Contains("not ready", error.Message);

            // SubscribeEx is called directly so that the TopicInfo it returns can be checked. The
            // second subscriber makes the topic ready.
            TopicInfo info = b.EndPoint.SubscribeEx("pair", closeEnd, (s, e) => b.Events.Add(e.Event), (s, e) => b.Admin.Add(e.Event));
            Assert.True(info.IsReady);
            a.NextAdmin(AdminEventType.JOIN);
            // a sees b's JOIN before the TOPIC_READY that the join caused.
            a.NextAdmin(AdminEventType.TOPIC_READY);

            // Once the topic has its two participants, a third client can neither join nor
            // publish.
            Assert.Throws<InvalidOperationException>(() => c.Subscribe("pair", closeEnd));
            Assert.Throws<InvalidOperationException>(() => Publish(c, "pair", "outsider"));
            Publish(b, "pair", "now");
            Assert.Equal("now", a.NextEvent().Content);
        }

        [Fact]
        public void AdminEvents_JoinLeaveAndClose()
        {
            Peer owner = Connect("owner"), guest = Connect("guest"), other = Connect("other");
            owner.Subscribe("room", new OpenTopicParams { IsOwner = true });
            guest.Subscribe("room");
            // A JOIN carries the joining client's id under the property ClientId.
            Assert.Equal("guest", owner.NextAdmin(AdminEventType.JOIN).Properties["ClientId"]);
            other.Subscribe("room");
            owner.NextAdmin(AdminEventType.JOIN);
            // The owner's JOIN for other is taken so that its queue next holds the LEAVE. guest,
            // already joined, is told of other as well.
            guest.NextAdmin(AdminEventType.JOIN);

            guest.EndPoint.Unsubscribe("room");
            Assert.Equal("guest", owner.NextAdmin(AdminEventType.LEAVE).Properties["ClientId"]);
            other.NextAdmin(AdminEventType.LEAVE);
            Publish(owner, "room", "after leave");
            Assert.Equal("after leave", other.NextEvent().Content);
            // guest took no events before leaving, so an empty queue shows that the publish after
            // the leave did not reach it.
            Assert.Empty(guest.Events);

            // the owner leaving closes the topic for the others
            owner.EndPoint.Unsubscribe("room");
            other.NextAdmin(AdminEventType.LEAVE);
            // other gets the owner's LEAVE first, then the close, which names the owner.
            // Afterwards the topic no longer exists.
            Assert.Equal("owner", other.NextAdmin(AdminEventType.TOPIC_CLOSE).Properties["ClientId"]);
            Assert.Throws<InvalidOperationException>(() => other.EndPoint.QueryTopicInfo("room"));
        }

        [Fact]
        public void AdminEventMsgs_AreEqualOnlyWithTheSameProperties()
        {
            // Builds a JOIN request carrying one property. Two such messages are expected to be
            // equal only when the property's name and value both match.
            Func<string, string, Msg.Request> join = (name, value) => new Msg.Request
            {
                AdminEvent = new Msg.AdminEvent
                {
                    EventType = "JOIN", Topic = "t",
                    Properties = new List<Msg.Property> { new Msg.Property { Name = name, Value = value } },
                },
            };
            Assert.Equal(join("ClientId", "a"), join("ClientId", "a"));
            Assert.NotEqual(join("ClientId", "a"), join("ClientId", "b"));
            Assert.NotEqual(join("ClientId", "a"), join("Owner", "a"));
        }

        [Fact]
        public void CloseTopic_EndsSubscriptions()
        {
            Peer a = Connect("a"), b = Connect("b");
            a.Subscribe("x");
            b.Subscribe("x");
            a.NextAdmin(AdminEventType.JOIN);
            b.EndPoint.CloseTopic("x");
            // A non-owner may close the topic, and the close event names the closer. Closing it
            // again throws because the topic is gone.
            Assert.Equal("b", a.NextAdmin(AdminEventType.TOPIC_CLOSE).Properties["ClientId"]);
            Assert.Throws<InvalidOperationException>(() => b.EndPoint.CloseTopic("x"));
        }

        [Fact]
        public void OpenModes_RefuseWrongExistence()
        {
            Peer a = Connect("a");
            Assert.Throws<InvalidOperationException>(() => a.Subscribe("m", new OpenTopicParams { OpenMode = OpenTopicMode.OpenExisting }));
            a.Subscribe("m", new OpenTopicParams { OpenMode = OpenTopicMode.CreateNew, IsOwner = true });
            // The refused CreateNew is for a topic a already holds, and the comment below expects
            // a's handlers to survive it.
            Assert.Throws<InvalidOperationException>(() => a.Subscribe("m", new OpenTopicParams { OpenMode = OpenTopicMode.CreateNew }));
            // the refusal keeps the handlers the topic had
            Publish(a, "m", "still heard");
            Assert.Equal("still heard", a.NextEvent().Content);
            // A subscribe with a null admin handler still returns the topic info, whose Owner is
            // the client that created the topic with IsOwner.
            Assert.Equal("a", a.EndPoint.SubscribeEx("m", new OpenTopicParams { OpenMode = OpenTopicMode.OpenExisting }, null).Owner);
        }

        [Fact]
        public void Queries_ReportTopicAndBroker()
        {
            Peer a = Connect("a");
            // A second client of class a is connected so that the id a-1 appears in the broker's
            // print.
            Connect("a");
            a.Subscribe("q", new OpenTopicParams { IsCloseEnd = true, NumOfParticipants = 3, NoEcho = true });
            TopicInfo info = a.EndPoint.QueryTopicInfo("q");
            Assert.Equal("q", info.Topic);
            Assert.True(info.IsCloseEnd);
            Assert.Equal(3, info.NumOfParticipants);
            Assert.True(info.NoEcho);
            Assert.False(info.IsReady);
            Assert.Throws<InvalidOperationException>(() => a.EndPoint.QueryTopicInfo("none"));

            AdminEvent broker = a.EndPoint.QueryBrokerInfo();
            Assert.Equal(AdminEventType.BROKER_INFO, broker.EventType);
            Assert.Contains(_broker.BrokerId, broker.Properties["print"]);
            Assert.Contains("topic=q", broker.Properties["print"]);
            string print = broker.Properties["print"];
            int clients = print.IndexOf("Clients:");
            // The check is limited to the text between "Clients:" and "Subscriptions:". Client
            // lines are indented by two spaces and give the id followed by class=.
            string clientLines = print.Substring(clients, print.IndexOf("Subscriptions:") - clients);
            Assert.Contains("  a class=a", clientLines);
            Assert.Contains("  a-1 class=a", clientLines);
        }

        [Fact]
        public void ClientThatGoes_IsRemovedByBroker()
        {
            Peer a = Connect("a"), b = Connect("b");
            var statuses = new BlockingCollection<EventEndPointStatus>();
            b.EndPoint.OnStatusChanged += (s, e) => statuses.Add(e.Status);
            a.Subscribe("t");
            b.Subscribe("t");
            b.Subscribe("orphan");
            a.NextAdmin(AdminEventType.JOIN);

            b.EndPoint.Disconnect();
            Assert.Equal("b", a.NextAdmin(AdminEventType.LEAVE).Properties["ClientId"]);
            // the topic that only b held is dropped
            a.Subscribe("orphan", new OpenTopicParams { OpenMode = OpenTopicMode.CreateNew });
            EventEndPointStatus status;
            Assert.True(statuses.TryTake(out status, 5000));
            Assert.Equal(EventEndPointStatus.NotConnected, status);
            // the id is free again
            Assert.Equal("b", Connect("b").EndPoint.Id);
        }

        [Fact]
        public void Connect_WithoutBrokerFails()
        {
            // Connecting to a domain with no broker throws ApplicationException.
            Assert.Throws<ApplicationException>(() => EventBus.Connect("no-broker-" + Guid.NewGuid().ToString("N"), "s", "c"));
        }
    }
}
