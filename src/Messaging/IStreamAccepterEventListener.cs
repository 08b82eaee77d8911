namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface for stream accepter event listener.
	/// </summary>
	public interface IStreamAccepterEventListener
	{
		void OnError(IStreamAccepter accepter, System.Exception error);
		/// <summary>
		/// Each accepted stream is handed to the listener.
		/// </summary>
		void OnStreamAccepted(IStreamAccepter accepter, IStream stream);
	}
}
