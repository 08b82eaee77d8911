using System;

namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// Event data carrying an admin event of a subscribed topic.
    /// </summary>
    public class AdminEventArgs : EventArgs
    {
        public AdminEventArgs(AdminEvent adminEvent)
        {
            Event = adminEvent;
        }

        public AdminEvent Event { get; private set; }
    }
}
