namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface for creating request and response object.
	/// </summary>
	public interface IServiceMsgFactory
	{
		/// <summary>
		/// The correlation id and one-way flag arrive with the stream and are handed to the
		/// factory.
		/// </summary>
		IRequest CreateRequest(
			int correlationId, bool isOneWay, Talrotro.Util.InMsgStream inMsgStream);
		/// <summary>
		/// Builds a response, keeping the correlation id of its request.
		/// </summary>
		IResponse CreateResponse(int correlationId, Talrotro.Util.InMsgStream inMsgStream);
	}
}
