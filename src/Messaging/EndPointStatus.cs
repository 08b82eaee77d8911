namespace Talrotro.Messaging
{
    /// <summary>
    /// Status of an endpoint, as its connection sees it.
    /// </summary>
    public enum EndPointStatus
    {
        Connected,
        /// <summary>
        /// The connection was closed by either side.
        /// </summary>
        Disconnected,
        /// <summary>
        /// The connection broke on an error, such as a corrupt frame.
        /// </summary>
        Faulted
    }
}
