using System;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Event data carrying the new status of the endpoint.
    /// </summary>
    public class EndPointStatusChangedEventArgs : EventArgs
    {
        public EndPointStatusChangedEventArgs(EndPointStatus status)
        {
            Status = status;
        }

        public EndPointStatus Status { get; private set; }
    }
}
