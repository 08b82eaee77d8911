using System;
using System.IO;
using System.Net.Sockets;

namespace Talrotro.Messaging
{
    /// <summary>
    /// A stream over a TCP socket: the client end that Open connects, or a socket an accepter
    /// hands over already connected.
    /// </summary>
    public class TcpSocketStream : StreamBase
    {
        public TcpSocketStream(TcpSocketConnectionInfo info)
            : base(info.Host + ":" + info.Port, null)
        {
            _info = info;
        }

        internal TcpSocketStream(TcpClient connected)
            : base(connected.Client.RemoteEndPoint.ToString(), connected.GetStream())
        {
        }

        protected override Stream OpenCore(int timeoutMilliseconds)
        {
            var client = new TcpClient();
            try
            {
                if (!client.ConnectAsync(_info.Host, _info.Port).Wait(timeoutMilliseconds))
                {
                    throw new TimeoutException("No answer from " + Name);
                }
                client.NoDelay = true;
                return client.GetStream();
            }
            catch
            {
                client.Close();
                throw;
            }
        }

        private readonly TcpSocketConnectionInfo _info;
    }
}
