namespace Talrotro.Messaging
{

	/// <summary>
	/// Interface for message endpoint event listener.
	/// </summary>
	public interface IMsgEndPointEventListener
	{
		/// <summary>
		/// Incoming messages have already been built by the endpoint's MsgFactory.
		/// </summary>
		void OnMsgArrived(IMsgEndPoint sender, MsgArrivedEventArgs args);
		void OnEndPointStatusChanged(IMsgEndPoint sender, EndPointStatusChangedEventArgs args);
	}
}
