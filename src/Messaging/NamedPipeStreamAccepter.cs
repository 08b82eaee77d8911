/*
 * Accepts named pipe clients one at a time. Start creates a server instance and waits
 * asynchronously for a connection. Each completed wait first starts waiting on a fresh instance,
 * then hands the connected pipe to the listener as a NamedPipeStream. Stop sets a flag and
 * disposes the waiting instance, which ends the pending wait. Errors are reported only while the
 * accepter runs.
 */
using System;
using System.IO.Pipes;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Accepts clients of a named pipe, one server instance of the pipe for each.
    /// </summary>
    public class NamedPipeStreamAccepter : IStreamAccepter
    {
        public NamedPipeStreamAccepter(string pipeName)
        {
            _pipeName = pipeName;
        }

        public IStreamAccepterEventListener EventListener
        {
            set { _listener = value; }
        }

        public void Start()
        {
            _stopped = false;
            WaitForNext();
        }

        public void Stop()
        {
            _stopped = true;
            NamedPipeServerStream waiting = _waiting;
            if (waiting != null)
            {
                waiting.Dispose();
            }
        }

        private void WaitForNext()
        {
            try
            {
                // MaxAllowedServerInstances lets a new instance of the same pipe name be created
                // while earlier instances stay connected to their clients.
                var pipe = new NamedPipeServerStream(_pipeName, PipeDirection.InOut,
                    NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                _waiting = pipe;
                pipe.BeginWaitForConnection(OnConnected, pipe);
            }
            catch (Exception ex)
            {
                ReportError(ex);
            }
        }

        private void OnConnected(IAsyncResult ar)
        {
            var pipe = (NamedPipeServerStream)ar.AsyncState;
            try
            {
                pipe.EndWaitForConnection(ar);
            }
            catch (Exception ex)
            {
                pipe.Dispose();
                ReportError(ex);
                return;
            }

            // A connection that completes after Stop is disposed here, so no stream is handed out
            // once the accepter is stopped.
            if (_stopped)
            {
                pipe.Dispose();
                return;
            }
            // Waiting resumes before the listener runs, so a slow OnStreamAccepted does not hold
            // up the next client.
            WaitForNext();

            IStreamAccepterEventListener listener = _listener;
            if (listener != null)
            {
                listener.OnStreamAccepted(this, new NamedPipeStream(_pipeName, pipe));
            }
        }

        private void ReportError(Exception error)
        {
            IStreamAccepterEventListener listener = _listener;
            // Errors after Stop are suppressed, since disposing the waiting pipe can make
            // EndWaitForConnection throw.
            if (!_stopped && listener != null)
            {
                listener.OnError(this, error);
            }
        }

        private readonly string _pipeName;
        private volatile IStreamAccepterEventListener _listener;
        private volatile NamedPipeServerStream _waiting;
        private volatile bool _stopped = true;
    }
}
