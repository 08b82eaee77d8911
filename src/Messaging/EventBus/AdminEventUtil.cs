using System;

namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// Converts admin event types to and from the names carried in Msg.AdminEvent.EventType.
    /// </summary>
    internal static class AdminEventUtil
    {
        public static string ToString(AdminEventType eventType)
        {
            return eventType.ToString();
        }

        /// <exception cref="ArgumentException">The name is no admin event type.</exception>
        public static AdminEventType FromString(string eventType)
        {
            return (AdminEventType)Enum.Parse(typeof(AdminEventType), eventType);
        }
    }
}
