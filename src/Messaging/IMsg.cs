namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface for generic message data object.
	/// </summary>
	public interface IMsg
	{
		/// <summary>
		/// Serialize and Deserialize must read and write fields in the same order.
		/// </summary>
		void Serialize(Util.OutMsgStream outStream);
		void Deserialize(Util.InMsgStream inStream);
		/// <summary>
		/// Produces a text form of the message, for example for tracing.
		/// </summary>
		string dump();
	}
}
