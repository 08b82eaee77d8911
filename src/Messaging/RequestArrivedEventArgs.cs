using System;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Event data carrying the arrived request.
    /// </summary>
    public class RequestArrivedEventArgs : EventArgs
    {
        public RequestArrivedEventArgs(IRequest request)
        {
            Request = request;
        }

        public IRequest Request { get; private set; }
    }
}
