using System.IO;
using System.IO.Pipes;

namespace Talrotro.Messaging
{
    /// <summary>
    /// A stream over a named pipe: the client end that Open connects, or a server end an
    /// accepter hands over already connected.
    /// </summary>
    public class NamedPipeStream : StreamBase
    {
        public NamedPipeStream(string pipeName)
            : base(pipeName, null)
        {
        }

        internal NamedPipeStream(string pipeName, PipeStream connected)
            : base(pipeName, connected)
        {
        }

        protected override Stream OpenCore(int timeoutMilliseconds)
        {
            var pipe = new NamedPipeClientStream(".", Name, PipeDirection.InOut, PipeOptions.Asynchronous);
            try
            {
                pipe.Connect(timeoutMilliseconds);
            }
            catch
            {
                pipe.Dispose();
                throw;
            }
            return pipe;
        }
    }
}
