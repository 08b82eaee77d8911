namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface for message stream endpoint.  Message endpoint operates on
	/// raw byte streams instead of Msg objects.  Usually, applications wrap
	/// the byte streams into data objects of their own prior to sending them
	/// out over the connection.  On the receiving end, applications unwrap
	/// the byte streams using their data object to consume the byte streams.
	/// </summary>
	public interface IMsgStreamEndPoint
	{
		IChannel Channel {get;}
		IMsgStreamEndPointEventListener EventListener {set;}

        /// <returns>an OutMsgStream which can be used to experimentally reduce Msg serialization time</returns>
        Util.OutMsgStream AllocateOutMsgStream();

        /// <summary>
        /// Sends the stream's bytes unchanged; wrapping and unwrapping is left to the application.
        /// </summary>
        void SendMsg(Util.OutMsgStream msgStream);
    }
}
