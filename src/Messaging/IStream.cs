/*
 * Contract for a byte pipe where open, read and write each have a blocking form and a Begin/End
 * pair. Every IAsyncResult from a BeginX goes to the matching EndX, and reads return an int while
 * writes return nothing.
 */
using System;

namespace Talrotro.Messaging
{
	/// <summary>
	/// Interface of stream object.  A stream represents a byte-stream pipe.
	/// </summary>
	public interface IStream
	{
		string Name {get;}
		bool IsOpen {get;}

		void Open();
		IAsyncResult BeginOpen(AsyncCallback callback, object state);
		IAsyncResult BeginOpen(AsyncCallback callback, object state, int timeoutMilliseconds);
		void EndOpen(IAsyncResult ar);

		void Close();

		int Read(byte[] buffer, int offset, int count);
		IAsyncResult BeginRead(byte[] buffer, int offset,
			int count, AsyncCallback callback, object state);
		int EndRead(IAsyncResult ar);

		void Write(byte[] buffer, int offset, int count);
		IAsyncResult BeginWrite(byte[] buffer, int offset,
			int count, AsyncCallback callback, object state);
		void EndWrite(IAsyncResult ar);
	}
}
