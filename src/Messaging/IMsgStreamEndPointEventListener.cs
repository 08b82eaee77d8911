namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface for message stream endpoint event listener.
	/// </summary>
	public interface IMsgStreamEndPointEventListener
	{
		/// <summary>
		/// The listener gets raw streams and must unwrap them itself.
		/// </summary>
		void OnMsgStreamArrived(IMsgStreamEndPoint sender, MsgStreamArrivedEventArgs args);
		/// <summary>
		/// Status changes are reported to the same listener that receives streams.
		/// </summary>
		void OnEndPointStatusChanged(IMsgStreamEndPoint sender, EndPointStatusChangedEventArgs args);
	}
}
