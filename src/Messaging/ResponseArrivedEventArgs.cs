using System;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Event data carrying the arrived response.
    /// </summary>
    public class ResponseArrivedEventArgs : EventArgs
    {
        public ResponseArrivedEventArgs(IResponse response)
        {
            Response = response;
        }

        public IResponse Response { get; private set; }
    }
}
