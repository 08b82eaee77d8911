namespace Talrotro.Messaging
{
    /// <summary>
    /// Describes a connection: its transport, its side, and the transport's parameters.
    /// </summary>
    public class ConnectionInfo
    {
        public ConnectionType Type { get; set; }
        public ConnectionMode Mode { get; set; }
        /// <summary>
        /// Read when Type is NamedPipe.
        /// </summary>
        public NamedPipeConnectionInfo PipeInfo { get; set; }
        /// <summary>
        /// Read when Type is TcpSocket.
        /// </summary>
        public TcpSocketConnectionInfo TcpInfo { get; set; }

        /// <summary>
        /// Makes the stream that connects to the place this info names.
        /// </summary>
        internal IStream CreateClientStream()
        {
            if (Type == ConnectionType.TcpSocket)
            {
                return new TcpSocketStream(TcpInfo);
            }
            return new NamedPipeStream(PipeInfo.PipeName);
        }

        /// <summary>
        /// Makes the accepter that listens where this info names.
        /// </summary>
        internal IStreamAccepter CreateAccepter()
        {
            if (Type == ConnectionType.TcpSocket)
            {
                return new TcpSocketStreamAccepter(TcpInfo);
            }
            return new NamedPipeStreamAccepter(PipeInfo.PipeName);
        }
    }
}
