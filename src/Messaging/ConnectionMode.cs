namespace Talrotro.Messaging
{
    /// <summary>
    /// Whether a connection info describes the connecting or the listening side.
    /// </summary>
    public enum ConnectionMode
    {
        Client,
        Server
    }
}
