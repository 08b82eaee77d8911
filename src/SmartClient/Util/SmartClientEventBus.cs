using Talrotro.Messaging.EventBus;
using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Talrotro.SmartClient.Util
{
    /// <summary>
    /// Holds one shared event bus endpoint for the process, created lazily on first use of
    /// EndPoint.
    /// </summary>
    internal static class SmartClientEventBus
    {
        private const string SC_DOMAIN = "sc_eventbus";
        private const string SC_SESSION = "smartclient";

        private static IEventEndPoint s_endpoint;

        // Store the PID of wintrv, which is connected to the eventbus broker, to make sure whatever broker found is from the same wintrv.
        private static uint s_wintrvPid = 0;
        private static object s_lock = new object();

        public static void Init(uint wintrvPid)
        {
            s_wintrvPid = wintrvPid;
        }

        // This property will not gurantee to return a connected endpoint considering that endpoint may be disconnected.
        public static IEventEndPoint EndPoint
        {
            get
            {
                // Return the endpoint.
                if (s_endpoint == null)
                {
                    lock (s_lock)
                    {
                        // Checked again under the lock so that two threads racing past the outer
                        // null check connect only once.
                        if (s_endpoint == null || s_endpoint.Status == EventEndPointStatus.NotConnected)
                        {
                            // The client name carries this process id, so each host process shows
                            // up as its own client on the broker.
                            s_endpoint = EventBus.Connect(SC_DOMAIN, SC_SESSION, string.Format("ixtelio:{0}", Process.GetCurrentProcess().Id));

                            Util.Logger.WriteLine(Util.ILoggingLevel.INFO, "event endpoint connected to broker '" + s_endpoint.BrokerId + "'");

                            // If the broker is not in wintrv process, reconnect.
                            if (s_wintrvPid != 0 && !s_endpoint.BrokerId.Contains(string.Format(":{0}", s_wintrvPid)))
                            {
                                Logger.WriteLine(ILoggingLevel.WARN, "eventbus broker '" + s_endpoint.BrokerId + "' is not from parent wintrv process, reconnect ..");

                                // Only one retry is made. If the second broker still does not
                                // match, that endpoint is kept anyway.
                                s_endpoint = EventBus.Connect(SC_DOMAIN, SC_SESSION, string.Format("ixtelio:{0}", Process.GetCurrentProcess().Id));

                                Util.Logger.WriteLine(Util.ILoggingLevel.INFO, "event endpoint connected to broker '" + s_endpoint.BrokerId + "'");
                            }
                        }
                    }
                }

                return s_endpoint;
            }
        }
    }
}
