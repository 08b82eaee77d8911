using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Talrotro.Util;

namespace Talrotro.Messaging
{
    /// <summary>
    /// A connection that carries frames over an <see cref="IStream"/>. Each frame starts with the
    /// name of its channel and the <see cref="EndPointType"/> it is for, so it reaches the matching
    /// endpoint on the other side; frames of type Unspecified go to the connection's own listener.
    /// </summary>
    public class Connection : IConnection, IRawConnectionEventListener
    {
        /// <summary>
        /// Constructs a client connection that BeginConnect opens.
        /// </summary>
        public Connection(ConnectionInfo info)
        {
            _info = info;
            Name = info.Type == ConnectionType.TcpSocket
                ? info.TcpInfo.Host + ":" + info.TcpInfo.Port
                : info.PipeInfo.PipeName;
        }

        /// <summary>
        /// Constructs a connection over a stream that is open already, such as an accepted one.
        /// </summary>
        internal Connection(IStream openStream)
        {
            Name = openStream.Name;
            Attach(openStream);
        }

        public string Name { get; private set; }

        public bool IsConnected
        {
            get { return _raw != null && _closed == 0; }
        }

        public IConnectionEventListener EventListener
        {
            set { _listener = value; }
        }

        public IConnectionStatusEventListener StatusEventListener
        {
            set { _statusListener = value; }
        }

        /// <summary>
        /// Raised once when the connection closes, after its endpoints were told.
        /// </summary>
        internal event Action<Connection> Closed;

        public IAsyncResult BeginConnect(bool autoStart, AsyncCallback callback, object state)
        {
            return BeginConnect(autoStart, callback, state, StreamBase.DefaultOpenTimeoutMilliseconds);
        }

        public IAsyncResult BeginConnect(bool autoStart, AsyncCallback callback, object state, int timeoutMilliseconds)
        {
            _autoStart = autoStart;
            _connecting = _info.CreateClientStream();
            return _connecting.BeginOpen(callback, state, timeoutMilliseconds);
        }

        /// <exception cref="ApplicationException">The connect failed; the cause is its inner
        /// exception, such as a TimeoutException when nothing listens.</exception>
        public void EndConnect(IAsyncResult ar)
        {
            _connecting.EndOpen(ar);
            Attach(_connecting);
            if (_autoStart)
            {
                Start();
            }
        }

        /// <summary>
        /// Starts or resumes reading frames.
        /// </summary>
        public void Start()
        {
            _raw.Start();
        }

        /// <summary>
        /// Pauses reading frames.
        /// </summary>
        public void Stop()
        {
            _raw.Stop();
        }

        /// <summary>
        /// Ends the frame, writes it and releases it.
        /// </summary>
        public void Write(OutMsgStream msg)
        {
            try
            {
                msg.Complete();
                lock (_writeLock)
                {
                    if (!IsConnected)
                    {
                        throw new InvalidOperationException("The connection " + Name + " is not connected");
                    }
                    foreach (IBuffer buf in msg.Buffers)
                    {
                        _raw.Stream.Write(buf.buf, buf.offset, buf.data_size);
                    }
                }
            }
            finally
            {
                msg.Release();
            }
        }

        /// <summary>
        /// Writes in the background; an error goes to the StatusEventListener.
        /// </summary>
        public void WriteAsync(OutMsgStream msg)
        {
            BeginWrite(msg, null, null);
        }

        /// <summary>
        /// Writes in the background, in the order of the calls; an error also goes to the
        /// StatusEventListener.
        /// </summary>
        public IAsyncResult BeginWrite(OutMsgStream msg, AsyncCallback callback, object state)
        {
            var ar = new AsyncResult(callback, state);
            _writer.EnqueueCallback(new CallbackWorkItem
            {
                Callback = (s, e) =>
                {
                    try
                    {
                        Write(msg);
                        ar.Complete();
                    }
                    catch (Exception ex)
                    {
                        IConnectionStatusEventListener listener = _statusListener;
                        if (listener != null)
                        {
                            listener.OnError(this, ex);
                        }
                        ar.Fail(ex);
                    }
                }
            });
            return ar;
        }

        public void EndWrite(IAsyncResult ar)
        {
            ((AsyncResult)ar).End();
        }

        /// <summary>
        /// Allocates a frame for the connection's own listener on the other side.
        /// </summary>
        public OutMsgStream AllocateOutMsgStream()
        {
            return CreateFrame(string.Empty, EndPointType.Unspecified);
        }

        public int ChannelCount
        {
            get
            {
                lock (_channels)
                {
                    return _channels.Count;
                }
            }
        }

        /// <summary>
        /// Gets the channel with the empty name.
        /// </summary>
        public IChannel GetPassthroughChannel()
        {
            return CreateChannel(string.Empty);
        }

        /// <summary>
        /// Gets the channel of this name, made on first use.
        /// </summary>
        public IChannel CreateChannel(string name)
        {
            lock (_channels)
            {
                Channel channel;
                if (!_channels.TryGetValue(name, out channel))
                {
                    channel = new Channel(this, name);
                    _channels.Add(name, channel);
                }
                return channel;
            }
        }

        /// <returns>the number of channels left</returns>
        public int RemoveChannel(IChannel channel)
        {
            lock (_channels)
            {
                _channels.Remove(channel.Name);
                return _channels.Count;
            }
        }

        public void Dispose()
        {
            Close(EndPointStatus.Disconnected);
        }

        public void OnError(RawConnection sender, Exception error)
        {
            if (_closed == 0)
            {
                Trace.WriteLine("[messaging] connection " + Name + " ended - " + error.Message);
            }
            Close(error is EndOfStreamException ? EndPointStatus.Disconnected : EndPointStatus.Faulted);
        }

        public void OnDataArrived(RawConnection sender, DataArrivedEventArgs args)
        {
            int offset = args.Offset;
            int end = args.Offset + args.Count;
            while (offset < end)
            {
                if (_frame == null)
                {
                    _frame = new InMsgStream();
                }
                try
                {
                    offset += _frame.Append(args.Buffer, offset, end - offset);
                }
                catch (InvalidDataException ex)
                {
                    _frame.Release();
                    _frame = null;
                    OnError(sender, ex);
                    return;
                }
                if (_frame.IsComplete)
                {
                    InMsgStream frame = _frame;
                    _frame = null;
                    Route(frame);
                }
            }
        }

        /// <summary>
        /// Starts a frame for the endpoint of this type on the channel of this name.
        /// </summary>
        internal static OutMsgStream CreateFrame(string channelName, EndPointType type)
        {
            var frame = new OutMsgStream();
            frame.Write(channelName);
            frame.Write((int)type);
            return frame;
        }

        private void Route(InMsgStream frame)
        {
            try
            {
                string channelName = frame.ReadString();
                var type = (EndPointType)frame.ReadInt32();
                if (type == EndPointType.Unspecified)
                {
                    IConnectionEventListener listener = _listener;
                    if (listener != null)
                    {
                        listener.OnMsgStreamArrived(this, new MsgStreamArrivedEventArgs(frame));
                    }
                    return;
                }

                Channel channel;
                lock (_channels)
                {
                    _channels.TryGetValue(channelName, out channel);
                }
                if (channel == null || !channel.Deliver(type, frame))
                {
                    Trace.WriteLine("[messaging] no " + type + " on channel '" + channelName + "' of " + Name + "; frame dropped");
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[messaging] frame on " + Name + " failed - " + ex);
            }
            finally
            {
                frame.Release();
            }
        }

        private void Attach(IStream stream)
        {
            var raw = new RawConnection(stream);
            raw.EventListener = this;
            _raw = raw;
        }

        private void Close(EndPointStatus status)
        {
            if (Interlocked.Exchange(ref _closed, 1) == 1)
            {
                return;
            }
            if (_raw != null)
            {
                _raw.Stream.Close();
            }

            List<Channel> channels;
            lock (_channels)
            {
                channels = new List<Channel>(_channels.Values);
            }
            foreach (Channel channel in channels)
            {
                channel.OnStatusChanged(status);
            }

            Action<Connection> closed = Closed;
            if (closed != null)
            {
                closed(this);
            }
        }

        private readonly ConnectionInfo _info;
        private readonly Dictionary<string, Channel> _channels = new Dictionary<string, Channel>();
        private readonly object _writeLock = new object();
        private readonly ThreadNeutralDispatcher _writer = new ThreadNeutralDispatcher(true);
        private volatile RawConnection _raw;
        private volatile IConnectionEventListener _listener;
        private volatile IConnectionStatusEventListener _statusListener;
        private IStream _connecting;
        private bool _autoStart;
        private InMsgStream _frame;
        private int _closed;
    }
}
