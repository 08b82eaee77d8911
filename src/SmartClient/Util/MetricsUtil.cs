/*
 * Sends app lifecycle metrics as small JSON commands on the sc_cmd topic of the SmartClient event
 * bus. Each Report method sets the action word and calls Publish, which builds the payload and
 * logs any failure as a warning instead of throwing, so the caller carries on.
 */
using System;
using Talrotro.Messaging;
using Talrotro.Messaging.EventBus;

namespace Talrotro.SmartClient.Util
{
    public static class MetricsUtil
    {
        private const string TOPIC_SC_CMD = "sc_cmd";

        public static void ReportAppStart(string progId, string instanceId)
        {
            Publish(progId, instanceId, "open");
        }
        public static void ReportAppClose(string progId, string instanceId)
        {
            Publish(progId, instanceId, "close");
        }
        public static void ReportAppError(string progId, string instanceId, string error)
        {
            Publish(progId, instanceId, "error");
        }

        /// <summary>
        /// Here the version string is placed in the instanceId field of the payload.
        /// </summary>
        public static void ReportAppDownload(string progId, string version)
        {
            Publish(progId, version, "download");
        }

        private static void Publish(string progId, string instanceId, string action)
        {
            try
            {
                // Values are inserted between the quotes as they are; progId "A", instanceId "1"
                // and action "open" give { "cmd":"report-app-portal-metric",
                // "product":"app-portal", "progId":"A", "instanceId":"1", "action":"open"}.
                string content =
                    "{ \"cmd\":\"report-app-portal-metric\", " 
                    + "\"product\":\"app-portal\", "
                    + "\"progId\":\"" + progId + "\", "
                    + "\"instanceId\":\"" + instanceId + "\", "
                    + "\"action\":\"" + action + "\"}";
                Talrotro.Messaging.EventBus.TopicEvent evt = new TopicEvent();
                evt.Topic = TOPIC_SC_CMD;
                evt.Content = content;
                SmartClientEventBus.EndPoint.Publish(evt);
            }
            catch (Exception ex)
            {
                Logger.WriteLine(ILoggingLevel.WARN, ex.ToString());
            }
        }
    }
}
