namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface for a connection accepter event listener.
	/// </summary>
	public interface IConnectionAccepterEventListener
	{
		/// <summary>
		/// The accepter is passed so one listener can serve several accepters.
		/// </summary>
		void OnError(ConnectionAccepter accepter, System.Exception error);
		/// <summary>
		/// The accepted connection is handed to the listener for its own use.
		/// </summary>
		void OnConnectionAccepted(ConnectionAccepter accepter, IConnection connection);
	}
}
