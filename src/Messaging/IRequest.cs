namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface for generic request message object.
	/// </summary>
	public interface IRequest : IMsg
	{
		/// <summary>
		/// CorrelationId pairs a request with its response.
		/// </summary>
		int CorrelationId {get; set;}
		bool IsCancelled {get; set;}
		/// <summary>
		/// A one-way request expects no response.
		/// </summary>
		bool IsOneWay {get; set;}
	}
}
