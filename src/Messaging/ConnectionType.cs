namespace Talrotro.Messaging
{
    /// <summary>
    /// Transport a connection runs over.
    /// </summary>
    public enum ConnectionType
    {
        NamedPipe,
        TcpSocket
    }
}
