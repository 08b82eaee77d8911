namespace Talrotro.Messaging
{
	/// <summary>
	///  Interface for stream accepter.
	/// </summary>
	public interface IStreamAccepter
	{
		/// <summary>
		/// Set this listener before Start so no accepted stream is missed.
		/// </summary>
		IStreamAccepterEventListener EventListener {set;}

		void Start();
		void Stop();
	}
}
