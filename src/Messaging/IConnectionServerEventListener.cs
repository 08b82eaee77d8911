namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface for a connection server event listener.
	/// </summary>
	public interface IConnectionServerEventListener
	{
		/// <summary>
		/// Accept and remove events let a listener track the server's live connection set.
		/// </summary>
		void OnConnectionAccepted(ConnectionServer server, IConnection connection);
		void OnConnectionRemoved(ConnectionServer server, IConnection connection);
		/// <summary>
		/// Errors are reported by callback rather than thrown to the caller.
		/// </summary>
		void OnError(ConnectionServer server, System.Exception error);
	}
}
