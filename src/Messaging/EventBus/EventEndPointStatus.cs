namespace Talrotro.Messaging.EventBus
{
    /// <summary>
    /// Connection status of a EventEndPoint
    /// </summary>
    public enum EventEndPointStatus
    {
        /// <summary>
        /// NotConnected is the zero value, so a default status reads as disconnected.
        /// </summary>
        NotConnected,
        Connected
    }
}
