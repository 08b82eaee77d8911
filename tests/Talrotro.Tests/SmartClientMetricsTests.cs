/*
 * Checks that MetricsUtil.ReportAppStart publishes an app-open metric on the sc_cmd topic of the
 * sc_eventbus broker. The test starts its own broker and subscribes a listener before reporting,
 * so the event cannot arrive before anyone is listening. It then waits up to five seconds and
 * checks the JSON content for progId, instanceId and the open action.
 */
using System.Collections.Concurrent;
using Talrotro.Messaging.EventBus;
using Talrotro.SmartClient.Util;
using Xunit;

namespace Talrotro.Tests
{
    [Collection(SmartClientStateCollection.Name)]
    public class SmartClientMetricsTests
    {
        [Fact]
        public void ReportAppStart_PublishesOnTheScCmdTopic()
        {
            using (IEventBroker broker = EventBus.StartBroker("sc_eventbus"))
            using (IEventEndPoint listener = EventBus.Connect("sc_eventbus", "smartclient", "metrics-test"))
            {
                var events = new BlockingCollection<TopicEvent>();
                listener.Subscribe("sc_cmd", (s, e) => events.Add(e.Event));

                MetricsUtil.ReportAppStart("Some.App", "instance-7");

                TopicEvent evt;
                Assert.True(events.TryTake(out evt, 5000), "no metric arrived");
                Assert.Equal("sc_cmd", evt.Topic);
                // Only the prefix of the publisher id is fixed, so only the prefix is checked.
                Assert.StartsWith("ixtelio:", evt.PublisherId);
                Assert.Contains("\"progId\":\"Some.App\"", evt.Content);
                Assert.Contains("\"instanceId\":\"instance-7\"", evt.Content);
                Assert.Contains("\"action\":\"open\"", evt.Content);
            }
        }
    }
}
