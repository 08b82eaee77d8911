using System;

namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// Event data carrying the new status of an event endpoint.
    /// </summary>
    public class EventEndPointStatusArgs : EventArgs
    {
        public EventEndPointStatusArgs(EventEndPointStatus status)
        {
            Status = status;
        }

        public EventEndPointStatus Status { get; private set; }
    }
}
