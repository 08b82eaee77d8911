namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface for generic response message object.
	/// </summary>
	public interface IResponse : IMsg
	{
		/// <summary>
		/// Must equal the CorrelationId of the request this answers.
		/// </summary>
		int CorrelationId  {get; set;}
	}
}
