namespace Talrotro.Messaging
{
	/// <summary>
	/// Collection of parameteres used to open a TCP/IP Connection
	/// </summary>
	public struct TcpSocketConnectionInfo
	{
		public string Host;
		public ushort Port;
		/// <summary>
		/// Backlog is the pending-connection queue length for a listening socket.
		/// </summary>
		public int Backlog;
	}
}
