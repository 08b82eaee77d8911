namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface fo channel.  A channel object represents a logical client/server communication
	/// session.
	/// </summary>
	public interface IChannel
	{
		/// <summary>
		/// Each factory method below creates an endpoint bound to this channel.
		/// </summary>
		string Name {get;}
		bool IsConnected {get;}
		IConnection Connection {get;}
		IMsgStreamEndPoint CreateMsgStreamEndPoint();
		IMsgEndPoint CreateMsgEndPoint(IMsgFactory msgFactory);
		/// <summary>
		/// Both service endpoint kinds take a factory that builds requests and responses from
		/// incoming streams.
		/// </summary>
		IServiceMsgEndPoint CreateServiceMsgEndPoint(
			IServiceMsgFactory serviceMsgFactory);
		IServiceEndPoint CreateServiceEndPoint(
			IServiceMsgFactory serviceMsgFactory);
	}
	
}
