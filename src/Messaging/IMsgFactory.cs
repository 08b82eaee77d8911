namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface for message object factory class.
	/// </summary>
	public interface IMsgFactory
	{
		/// <summary>
		/// Reads a message from the stream and returns the object built from it.
		/// </summary>
		IMsg CreateMsg(Talrotro.Util.InMsgStream msgStream);
	}
}
