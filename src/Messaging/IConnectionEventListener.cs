namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface for connection event listener.
	/// </summary>
	public interface IConnectionEventListener
	{
		/// <summary>
		/// Raw streams arrive here before any channel or endpoint decoding.
		/// </summary>
		void OnMsgStreamArrived(IConnection sender, MsgStreamArrivedEventArgs args);
	}
}
