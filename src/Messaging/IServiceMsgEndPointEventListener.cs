namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface for service message endpoint event listener.
	/// </summary>
	public interface IServiceMsgEndPointEventListener
	{
		/// <summary>
		/// The same endpoint can both receive requests and receive responses.
		/// </summary>
		void OnRequestArrived(IServiceMsgEndPoint sender,
			RequestArrivedEventArgs args);
		/// <summary>
		/// Responses arrive as callbacks, so callers match them by correlation id.
		/// </summary>
		void OnResponseArrived(IServiceMsgEndPoint sender,
			ResponseArrivedEventArgs args);
		void OnEndPointStatusChanged(IServiceMsgEndPoint sender,
			EndPointStatusChangedEventArgs args);
	}
}
