namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface for service endpoint event listener.
	/// </summary>
	public interface IServiceEndPointEventListener
	{
		/// <summary>
		/// Servers can reply straight from this callback through SendResponse.
		/// </summary>
		void OnRequestArrived(IServiceEndPoint sender,
			RequestArrivedEventArgs args);
		/// <summary>
		/// Status changes for this endpoint are reported here.
		/// </summary>
		void OnEndPointStatusChanged(IServiceEndPoint sender,
			EndPointStatusChangedEventArgs args);
	}
}
