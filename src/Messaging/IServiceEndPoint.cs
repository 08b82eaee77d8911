using System;

namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface for service endpoint.   Service endpoint operates on
	/// request and response message objects.  A client app can invoke requests
	/// without waiting for responses to arrive.  Clients may optionally aggregate
	/// concurrent requests into a single batch by using synchronous invocation
	/// in a multi-thread fashion.
	/// For efficiency, the endpoint implementation may maintain a pool of message
	/// serializer objects to handle the concurrent requests.
	/// Server app can readily implement quick response in the event callback.
	/// Deferred response is also allowed.
	/// </summary>
	public interface IServiceEndPoint
	{
		IChannel Channel {get;}
		IServiceMsgFactory ServiceMsgFactory {get; set;}
		IServiceEndPointEventListener EventListener {set;}
		bool EnableMsgTrace {get; set;}
		/// <summary>
		/// Used by the invoke overloads that take no timeout.
		/// </summary>
		int DefaultInvokeTimeoutMilliseconds {get; set;}

		/// <summary>
		/// Use this form to send without waiting for the response.
		/// </summary>
		IAsyncResult BeginInvokeRequest(IRequest request,
			AsyncCallback callback, object state);
		IResponse EndInvokeRequest(IAsyncResult ar);
		/// <summary>
		/// Waits at most timeoutMilliseconds for the response.
		/// </summary>
		IResponse EndInvokeRequest(IAsyncResult ar, int timeoutMilliseconds);
		/// <summary>
		/// Blocks until the response arrives, with the default timeout applied.
		/// </summary>
		IResponse InvokeRequest(IRequest request);
		IResponse InvokeRequest(IRequest request, int timeoutMilliseconds);

		/// <summary>
		/// Sends a request and does not wait for any response.
		/// </summary>
		void SendOneWayRequest(IRequest request);
		/// <summary>
		/// Lets a server answer later, outside the arrival callback.
		/// </summary>
		void SendResponse(IResponse response);
	}
}
