/*
 * Runs two demos in turn and exits with 0, or with 1 if the first fails. In the first, a broker
 * named "example" starts, two clients join session "demo", bob subscribes to "greetings" and alice
 * publishes to it. Main then waits up to five seconds for bob's handler. In the second, a
 * DeploymentServer is started and made the default web proxy. A deployment web service client then
 * prints every application it returns.
 */
using System;
using System.Net;
using System.Threading;
using Talrotro.Messaging.EventBus;
using Talrotro.SmartClient.Util;
using Talrotro.SmartClient.Util.Deployment;
using Talrotro.Stubs;

/// <summary>
/// Two event-bus clients exchange an event through a broker, then the deployment service (the
/// DeploymentServer stub, reached through the web proxy setting) lists its applications.
/// </summary>
internal static class Program
{
    private static int Main()
    {
        using (IEventBroker broker = EventBus.StartBroker("example"))
        using (IEventEndPoint alice = EventBus.Connect("example", "demo", "alice"))
        using (IEventEndPoint bob = EventBus.Connect("example", "demo", "bob"))
        {
            // Bob's handler sets this event from another thread, so Main can block until the
            // delivery happens instead of leaving the using block early.
            var received = new ManualResetEvent(false);
            bob.Subscribe("greetings", (s, e) =>
            {
                Console.WriteLine("{0} received '{1}' from {2} on topic {3}", bob.Id, e.Event.Content, e.Event.PublisherId, e.Event.Topic);
                received.Set();
            });
            alice.Publish(new TopicEvent { Topic = "greetings", Content = "hello from alice" });
            // After 5000 ms with no event, Main returns 1, and the using blocks still dispose bob,
            // alice and the broker.
            if (!received.WaitOne(5000))
            {
                Console.WriteLine("no event arrived");
                return 1;
            }
        }

        using (var server = new DeploymentServer())
        {
            server.Start();
            // Web requests that use the default proxy now go to the stub's URL.
            WebRequest.DefaultWebProxy = new WebProxy(server.Url);
            ConfigSettings.Initialize(ScRunMode.UCSCPF_LOCAL_SC_MODE);
            using (var ws = new DeploymentWebServiceEx())
            {
                Console.WriteLine("Applications at {0}:", WebServiceUrl.GetUrl("Deployment/v_2004_07_15.asmx"));
                foreach (JaltetraApplication app in ws.GetApplications())
                {
                    Console.WriteLine("  {0}  {1}  {2}", app.AppId, app.ProgId, app.Name);
                }
            }
        }
        return 0;
    }
}
