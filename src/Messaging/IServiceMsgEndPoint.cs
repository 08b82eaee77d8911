namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface for service message endpoint.
	/// Operates on request and response message objects.
	/// Similar to message endpoint except the underlying message objects
	/// are request and response respectively.
	/// </summary>
	public interface IServiceMsgEndPoint
	{
		IChannel Channel {get;}
		IServiceMsgFactory ServiceMsgFactory {get; set;}
		IServiceMsgEndPointEventListener EventListener {set;}
		bool EnableMsgTrace {get; set;}

		/// <summary>
		/// Does not wait; any response comes back through OnResponseArrived.
		/// </summary>
		void SendRequest(IRequest request);
		void SendResponse(IResponse response);
	}
}
