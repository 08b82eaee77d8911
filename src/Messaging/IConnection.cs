using System;

namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface of connection.  A connection object encapsulates underlying
	/// bidirectional point-to-point client-app-to-enterprise communication
	/// between two machines.
	/// </summary>
	public interface IConnection : IChannelContainer, IDisposable
	{
		string Name {get;}
		bool IsConnected {get;}
		/// <summary>
		/// Listeners are write-only; callers cannot read back the current listener.
		/// </summary>
		IConnectionEventListener EventListener {set;}

        // StatusEventListener can be used to track network disconnect for keep-alive and retries.
        // Note that this *only* works to catch errors that occur on an async socket write.  If
        // you need to access/query the status in-line, use ConnectionInfo.CanConnectByIp.
        IConnectionStatusEventListener StatusEventListener { set; }

		/// <summary>
		/// Connects to the enterprise asynchronously.
		/// </summary>
		/// <param name="autoStart">turn on flow control if true</param>
		/// <param name="callback">notifies the client of the connection result</param>
		/// <param name="state">a client data object to be passed to the callback</param>
		/// <returns>an IAsyncResult object for the connect operation</returns>
		IAsyncResult BeginConnect(bool autoStart,
			AsyncCallback callback, object state);

		/// <summary>
		/// Same as the overload above, with an explicit connect timeout in milliseconds.
		/// </summary>
		IAsyncResult BeginConnect(bool autoStart,
			AsyncCallback callback, object state, int timeoutMilliseconds);

		/// <summary>
		/// Ends an asynchronous connect operation.
		/// </summary>
		/// <param name="ar">an IAsyncResult object for the connect operation</param>
		void EndConnect(IAsyncResult ar);

		/// <summary>
		/// Start and Stop match the flow control that autoStart turns on at connect.
		/// </summary>
		void Start();
		void Stop();

		/// <summary>
		/// Write, WriteAsync and the Begin/End pair are the synchronous, fire-and-forget and APM
		/// forms of one send.
		/// </summary>
		void Write(Util.OutMsgStream msg);
		void WriteAsync(Util.OutMsgStream msg);
		IAsyncResult BeginWrite(Util.OutMsgStream msg,
			AsyncCallback callback, object state);
		/// <summary>
		/// Each BeginWrite should be matched by one EndWrite on its IAsyncResult.
		/// </summary>
		void EndWrite(IAsyncResult ar);
		
	    /// <returns>an OutMsgStream which can be used to experimentally reduce Msg serialization time</returns>
		Util.OutMsgStream AllocateOutMsgStream();
	}
}
