using System;
using System.Diagnostics;
using Talrotro.Util;

namespace Talrotro.Messaging
{
    /// <summary>
    /// What the endpoint kinds share: their channel, their frames and their tracing.
    /// </summary>
    internal abstract class EndPoint
    {
        protected EndPoint(Channel channel, EndPointType type)
        {
            _channel = channel;
            Type = type;
        }

        public IChannel Channel
        {
            get { return _channel; }
        }

        public EndPointType Type { get; private set; }

        public bool EnableMsgTrace { get; set; }

        /// <summary>
        /// Handles a frame for this endpoint, positioned after the channel header.
        /// </summary>
        internal abstract void OnFrame(InMsgStream frame);

        internal abstract void OnStatusChanged(EndPointStatus status);

        protected OutMsgStream NewFrame()
        {
            return _channel.NewFrame(Type);
        }

        /// <summary>
        /// Fills a new frame and sends it; the frame is released whether or not this succeeds.
        /// </summary>
        protected void Send(Action<OutMsgStream> write)
        {
            OutMsgStream frame = NewFrame();
            try
            {
                write(frame);
            }
            catch
            {
                frame.Release();
                throw;
            }
            _channel.Write(frame);
        }

        protected void Send(OutMsgStream frame)
        {
            _channel.Write(frame);
        }

        protected void TraceMsg(string what, IMsg msg)
        {
            if (EnableMsgTrace)
            {
                Trace.WriteLine("[messaging] " + _channel.Name + " " + what + ": " + msg.dump());
            }
        }

        private readonly Channel _channel;
    }
}
