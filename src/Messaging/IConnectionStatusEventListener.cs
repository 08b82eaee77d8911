namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface for connection status event listener.
	/// Currently, the only status event that listener can register to is the error event.
	/// </summary>
    public interface IConnectionStatusEventListener
    {
        /// <summary>
        /// Per the comment above, this fires only for async socket write failures.
        /// </summary>
        void OnError(IConnection sender, System.Exception error);
    }
}
