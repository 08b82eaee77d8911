namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface for message endpoint.  Message endpoint operates on
	/// message objects instead of raw byte streams.  It can create
	/// its message objects using an intrinsic or a custom message obj factory.
	/// </summary>
	public interface IMsgEndPoint
	{
		IChannel Channel {get;}
		IMsgFactory MsgFactory {get; set;}
		IMsgEndPointEventListener EventListener {set;}
		/// <summary>
		/// When set, sent and received messages are traced.
		/// </summary>
		bool EnableMsgTrace {get; set;}
		/// <summary>
		/// The message is serialized through its own Serialize method.
		/// </summary>
		void SendMsg(IMsg msg);
	}
}
