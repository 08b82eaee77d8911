/*
 * Tests of the messaging layer. Each test starts a connection server on a per-test named pipe or
 * on TCP, connects a client and exchanges messages over channels and endpoints of several kinds.
 * TextMsg serves as request, response and plain message, and TextMsgFactory rebuilds it from a
 * stream. Recorder implements every listener interface and puts what it is told on one queue,
 * which the tests read in order through Next<T>. StartServerAndConnect sets the server's listeners
 * before Start and before the client connects; Dispose disposes the server.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipes;
using System.Net;
using System.Net.Sockets;
using Talrotro.Messaging;
using Talrotro.Util;
using Xunit;

namespace Talrotro.Tests
{
    /// <summary>A message that is request, response and plain message at once.</summary>
    internal class TextMsg : IRequest, IResponse
    {
        public string Text;
        public int CorrelationId { get; set; }
        public bool IsCancelled { get; set; }
        public bool IsOneWay { get; set; }
        /// <summary>
        /// Only Text is written to the stream. The correlation id and one-way flag reach the
        /// receiver through the factory's parameters.
        /// </summary>
        public void Serialize(OutMsgStream outStream) { outStream.Write(Text); }
        public void Deserialize(InMsgStream inStream) { Text = inStream.ReadString(); }
        public string dump() { return Text; }
    }

    internal class TextMsgFactory : IMsgFactory, IServiceMsgFactory
    {
        public IMsg CreateMsg(InMsgStream msgStream) { return Read(new TextMsg(), msgStream); }
        public IRequest CreateRequest(int correlationId, bool isOneWay, InMsgStream inMsgStream)
        {
            // The factory sets CorrelationId and IsOneWay from the arguments it is given and then
            // reads Text from the stream.
            return Read(new TextMsg { CorrelationId = correlationId, IsOneWay = isOneWay }, inMsgStream);
        }
        public IResponse CreateResponse(int correlationId, InMsgStream inMsgStream)
        {
            return Read(new TextMsg { CorrelationId = correlationId }, inMsgStream);
        }
        private static TextMsg Read(TextMsg msg, InMsgStream stream) { msg.Deserialize(stream); return msg; }
    }

    /// <summary>Records what every kind of listener is told, in arrival order.</summary>
    internal class Recorder : IServiceEndPointEventListener, IServiceMsgEndPointEventListener, IMsgEndPointEventListener,
        IMsgStreamEndPointEventListener, IConnectionEventListener, IConnectionServerEventListener, IConnectionStatusEventListener
    {
        /// <summary>
        /// One queue for every kind of notification keeps their relative order, so Next&lt;T&gt;
        /// fails if the item at the head is of another type.
        /// </summary>
        public readonly BlockingCollection<object> Events = new BlockingCollection<object>();
        /// <summary>
        /// Returning null sends no response, which lets a test keep a request open.
        /// </summary>
        public Func<IServiceEndPoint, TextMsg, string> Answer;
        public Action<IConnection> Accepted;

        public T Next<T>()
        {
            object item;
            Assert.True(Events.TryTake(out item, 5000), "nothing arrived");
            // IsAssignableFrom both checks the type and returns the item as T.
            return Assert.IsAssignableFrom<T>(item);
        }

        public void OnRequestArrived(IServiceEndPoint sender, RequestArrivedEventArgs args)
        {
            var request = (TextMsg)args.Request;
            Events.Add(request);
            // Any non-null answer is sent back carrying the request's CorrelationId, so the caller
            // can match it to its request.
            string answer = Answer == null ? null : Answer(sender, request);
            if (answer != null)
            {
                sender.SendResponse(new TextMsg { Text = answer, CorrelationId = request.CorrelationId });
            }
        }
        public void OnEndPointStatusChanged(IServiceEndPoint sender, EndPointStatusChangedEventArgs args) { Events.Add(args.Status); }
        public void OnRequestArrived(IServiceMsgEndPoint sender, RequestArrivedEventArgs args)
        {
            Events.Add(args.Request);
            // This endpoint kind answers every request with its text prefixed by "re:" and
            // carrying the same correlation id.
            sender.SendResponse(new TextMsg { Text = "re:" + ((TextMsg)args.Request).Text, CorrelationId = args.Request.CorrelationId });
        }
        public void OnResponseArrived(IServiceMsgEndPoint sender, ResponseArrivedEventArgs args) { Events.Add(args.Response); }
        public void OnEndPointStatusChanged(IServiceMsgEndPoint sender, EndPointStatusChangedEventArgs args) { Events.Add(args.Status); }
        public void OnMsgArrived(IMsgEndPoint sender, MsgArrivedEventArgs args) { Events.Add(args.Msg); }
        public void OnEndPointStatusChanged(IMsgEndPoint sender, EndPointStatusChangedEventArgs args) { Events.Add(args.Status); }
        /// <summary>
        /// A stream endpoint's stream is read as an Int32, but a stream on the connection itself is
        /// read as a string. Each test writes the matching type.
        /// </summary>
        public void OnMsgStreamArrived(IMsgStreamEndPoint sender, MsgStreamArrivedEventArgs args) { Events.Add(args.MsgStream.ReadInt32()); }
        public void OnEndPointStatusChanged(IMsgStreamEndPoint sender, EndPointStatusChangedEventArgs args) { Events.Add(args.Status); }
        public void OnMsgStreamArrived(IConnection sender, MsgStreamArrivedEventArgs args) { Events.Add(args.MsgStream.ReadString()); }
        public void OnConnectionAccepted(ConnectionServer server, IConnection connection)
        {
            // Lets a test create its own server-side channels on each accepted connection. The
            // server only registers a listener for "svc".
            if (Accepted != null) Accepted(connection);
        }
        public void OnConnectionRemoved(ConnectionServer server, IConnection connection) { Events.Add(connection); }
        public void OnError(ConnectionServer server, Exception error) { Events.Add(error); }
        public void OnError(IConnection sender, Exception error) { Events.Add(error); }
    }

    public class MessagingTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own pipe name, so tests running at the same time do not
        /// reach each other's servers.
        /// </summary>
        private readonly string _pipe = "test-" + Guid.NewGuid().ToString("N");
        private readonly Recorder _server = new Recorder();
        private ConnectionServer _connectionServer;

        private ConnectionInfo Info(ConnectionMode mode)
        {
            return new ConnectionInfo
            {
                Type = ConnectionType.NamedPipe,
                Mode = mode,
                PipeInfo = new NamedPipeConnectionInfo { PipeName = _pipe }
            };
        }

        private IConnection StartServerAndConnect(ConnectionInfo serverInfo, ConnectionInfo clientInfo)
        {
            _connectionServer = new ConnectionServer(serverInfo);
            // The "svc" channel listener and the server-wide listener are both set before Start,
            // so the first connection already finds them.
            _connectionServer.SetEventListener("svc", _server, new TextMsgFactory());
            _connectionServer.EventListener = _server;
            _connectionServer.Start();
            var client = new Connection(clientInfo);
            client.EndConnect(client.BeginConnect(true, null, null));
            Assert.True(client.IsConnected);
            return client;
        }

        private IServiceEndPoint ConnectService()
        {
            IConnection client = StartServerAndConnect(Info(ConnectionMode.Server), Info(ConnectionMode.Client));
            return client.CreateChannel("svc").CreateServiceEndPoint(new TextMsgFactory());
        }

        public void Dispose()
        {
            if (_connectionServer != null) _connectionServer.Dispose();
        }

        [Fact]
        public void ServiceEndPoint_ResponsesMatchRequestsByCorrelationId()
        {
            IServiceEndPoint deferred = null;
            TextMsg held = null;
            _server.Answer = (ep, req) =>
            {
                // The first request gets no answer; its endpoint and message are kept instead.
                if (req.Text == "first") { deferred = ep; held = req; return null; }
                // Each later request first sends the held response for "first" and then answers
                // itself. Responses therefore come back in a different order from the EndInvoke
                // calls, and each must match its request by correlation id. The "third" call also
                // re-sends a response carrying first's id, and the test still expects "answer to
                // third" for it.
                deferred.SendResponse(new TextMsg { Text = "answer to first", CorrelationId = held.CorrelationId });
                return "answer to " + req.Text;
            };
            IServiceEndPoint client = ConnectService();

            IAsyncResult first = client.BeginInvokeRequest(new TextMsg { Text = "first" }, null, null);
            IAsyncResult second = client.BeginInvokeRequest(new TextMsg { Text = "second" }, null, null);
            Assert.Equal("answer to second", ((TextMsg)client.EndInvokeRequest(second)).Text);
            Assert.Equal("answer to first", ((TextMsg)client.EndInvokeRequest(first)).Text);
            Assert.Equal("answer to third", ((TextMsg)client.InvokeRequest(new TextMsg { Text = "third" }, 5000)).Text);
        }

        [Fact]
        public void ServiceEndPoint_OneWayRequestGetsNoResponse()
        {
            IServiceEndPoint client = ConnectService();
            client.SendOneWayRequest(new TextMsg { Text = "fire" });
            var arrived = _server.Next<TextMsg>();
            Assert.Equal("fire", arrived.Text);
            // IsOneWay arrives through the factory's isOneWay argument, because Serialize does not
            // write it.
            Assert.True(arrived.IsOneWay);
        }

        [Fact]
        public void ServiceEndPoint_TimesOutWithoutResponse()
        {
            IServiceEndPoint client = ConnectService();
            // No Answer is set, so the server never responds. The first call uses an explicit 100
            // ms wait and the second uses the default set just before it.
            Assert.Throws<TimeoutException>(() => client.InvokeRequest(new TextMsg { Text = "silence" }, 100));
            client.DefaultInvokeTimeoutMilliseconds = 100;
            Assert.Throws<TimeoutException>(() => client.InvokeRequest(new TextMsg { Text = "silence" }));
        }

        [Fact]
        public void ServiceEndPoint_PendingRequestFailsWhenServerGoes()
        {
            IServiceEndPoint client = ConnectService();
            var recorder = new Recorder();
            client.EventListener = recorder;
            IAsyncResult pending = client.BeginInvokeRequest(new TextMsg { Text = "left open" }, null, null);
            // Waiting until the server has the request ensures it is pending when the server goes.
            _server.Next<TextMsg>();
            _connectionServer.Dispose();
            // The pending call fails with ApplicationException wrapping an IOException, and the
            // endpoint reports Disconnected.
            var error = Assert.Throws<ApplicationException>(() => client.EndInvokeRequest(pending, 5000));
            Assert.IsType<IOException>(error.InnerException);
            Assert.Equal(EndPointStatus.Disconnected, recorder.Next<EndPointStatus>());
            Assert.False(client.Channel.IsConnected);
        }

        [Fact]
        public void MsgEndPoint_RoundTripThroughFactory()
        {
            var serverMsgs = new Recorder();
            _server.Accepted = conn =>
            {
                IMsgEndPoint ep = conn.CreateChannel("msgs").CreateMsgEndPoint(new TextMsgFactory());
                ep.EventListener = serverMsgs;
            };
            IConnection client = StartServerAndConnect(Info(ConnectionMode.Server), Info(ConnectionMode.Client));
            IMsgEndPoint endPoint = client.CreateChannel("msgs").CreateMsgEndPoint(new TextMsgFactory());
            endPoint.EnableMsgTrace = true;
            endPoint.SendMsg(new TextMsg { Text = "hello" });
            // The message reaches the server through the "msgs" channel that Accepted created.
            Assert.Equal("hello", serverMsgs.Next<TextMsg>().Text);

            client.Dispose();
            // Disposing the client makes the server-side endpoint report Disconnected.
            Assert.Equal(EndPointStatus.Disconnected, serverMsgs.Next<EndPointStatus>());
        }

        [Fact]
        public void MsgStreamEndPoint_AndConnectionListenerRoundTrip()
        {
            var serverStreams = new Recorder();
            _server.Accepted = conn =>
            {
                conn.EventListener = serverStreams;
                // The server listens both on the connection and on its passthrough channel's
                // stream endpoint.
                conn.GetPassthroughChannel().CreateMsgStreamEndPoint().EventListener = serverStreams;
            };
            IConnection client = StartServerAndConnect(Info(ConnectionMode.Server), Info(ConnectionMode.Client));
            IMsgStreamEndPoint endPoint = client.GetPassthroughChannel().CreateMsgStreamEndPoint();
            OutMsgStream stream = endPoint.AllocateOutMsgStream();
            stream.Write(7);
            endPoint.SendMsg(stream);
            Assert.Equal(7, serverStreams.Next<int>());

            OutMsgStream raw = client.AllocateOutMsgStream();
            raw.Write("raw frame");
            // A stream written on the connection bypasses the channel endpoint and reaches the
            // connection listener, which reads a string.
            client.EndWrite(client.BeginWrite(raw, null, null));
            Assert.Equal("raw frame", serverStreams.Next<string>());
            Assert.Equal(1, client.ChannelCount);
            // Only the passthrough channel has been obtained, so the count is 1, and removing it
            // is expected to return 0.
            Assert.Equal(0, client.RemoveChannel(client.GetPassthroughChannel()));
        }

        [Fact]
        public void ServiceMsgEndPoint_RequestAndResponseReachListeners()
        {
            var serverSide = new Recorder();
            _server.Accepted = conn =>
                conn.CreateChannel("sm").CreateServiceMsgEndPoint(new TextMsgFactory()).EventListener = serverSide;
            IConnection client = StartServerAndConnect(Info(ConnectionMode.Server), Info(ConnectionMode.Client));
            var clientSide = new Recorder();
            IServiceMsgEndPoint endPoint = client.CreateChannel("sm").CreateServiceMsgEndPoint(new TextMsgFactory());
            endPoint.EventListener = clientSide;
            // The correlation id is set by hand; the server's Recorder copies it into its
            // response, so 41 comes back both ways.
            endPoint.SendRequest(new TextMsg { Text = "ping", CorrelationId = 41 });

            Assert.Equal(41, serverSide.Next<TextMsg>().CorrelationId);
            TextMsg response = clientSide.Next<TextMsg>();
            Assert.Equal("re:ping", response.Text);
            Assert.Equal(41, response.CorrelationId);
        }

        [Fact]
        public void ConnectionServer_SeesClientGoAsDisconnected()
        {
            IConnection client = StartServerAndConnect(Info(ConnectionMode.Server), Info(ConnectionMode.Client));
            client.CreateChannel("svc").CreateServiceEndPoint(new TextMsgFactory()).SendOneWayRequest(new TextMsg { Text = "hi" });
            _server.Next<TextMsg>();
            client.Dispose();
            // The server sees the service endpoint go Disconnected, then the connection being
            // removed.
            Assert.Equal(EndPointStatus.Disconnected, _server.Next<EndPointStatus>());
            _server.Next<IConnection>();
            // Writing on a disposed connection throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => client.Write(client.AllocateOutMsgStream()));
        }

        [Fact]
        public void Connection_OverTcpOnLoopback()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            ushort port = (ushort)((IPEndPoint)probe.LocalEndpoint).Port;
            // Binding to port 0 finds a free port, which is released so the connection server can
            // bind it.
            probe.Stop();
            var tcp = new TcpSocketConnectionInfo { Host = "127.0.0.1", Port = port };
            // The server answers with the request text in upper case, so "tcp" comes back as
            // "TCP".
            _server.Answer = (ep, req) => req.Text.ToUpperInvariant();
            IConnection client = StartServerAndConnect(
                new ConnectionInfo { Type = ConnectionType.TcpSocket, Mode = ConnectionMode.Server, TcpInfo = tcp },
                new ConnectionInfo { Type = ConnectionType.TcpSocket, Mode = ConnectionMode.Client, TcpInfo = tcp });
            IServiceEndPoint endPoint = client.CreateChannel("svc").CreateServiceEndPoint(new TextMsgFactory());
            Assert.Equal("TCP", ((TextMsg)endPoint.InvokeRequest(new TextMsg { Text = "tcp" })).Text);
        }

        [Fact]
        public void Connect_ToMissingPipeFails()
        {
            var client = new Connection(Info(ConnectionMode.Client));
            // Nothing listens on this pipe, so connecting with a 200 ms limit fails with
            // ApplicationException wrapping a TimeoutException.
            var error = Assert.Throws<ApplicationException>(() => client.EndConnect(client.BeginConnect(true, null, null, 200)));
            Assert.IsType<TimeoutException>(error.InnerException);
            Assert.False(client.IsConnected);
        }

        [Fact]
        public void FrameWithBadTail_FaultsTheConnection()
        {
            StartServerAndConnect(Info(ConnectionMode.Server), Info(ConnectionMode.Client));
            // A plain pipe client writes bytes directly, without the Connection class.
            using (var pipe = new NamedPipeClientStream(".", _pipe, PipeDirection.InOut))
            {
                pipe.Connect(5000);
                var frame = new OutMsgStream();
                frame.Write("svc");
                // Complete is called before the buffers are read, and Release follows once they
                // are written.
                frame.Complete();
                foreach (IBuffer buf in frame.Buffers)
                {
                    pipe.Write(buf.buf, buf.offset, buf.data_size);
                }
                frame.Release();
                pipe.Write(new byte[] { 4, 0, 0, 0, 1, 2, 3, 4, 0, 0, 0, 0 }, 0, 12);
                // After the framed channel name, these bytes make the server fault the endpoint
                // and remove the connection.
                Assert.Equal(EndPointStatus.Faulted, _server.Next<EndPointStatus>());
                _server.Next<IConnection>();
            }
        }

        [Fact]
        public void AsyncWriteError_ReachesStatusListener()
        {
            IConnection client = StartServerAndConnect(Info(ConnectionMode.Server), Info(ConnectionMode.Client));
            var status = new Recorder();
            client.StatusEventListener = status;
            OutMsgStream stream = client.AllocateOutMsgStream();
            client.Dispose();
            // WriteAsync on a disposed connection does not throw to the caller; the
            // InvalidOperationException is passed to the status listener.
            client.WriteAsync(stream);
            Assert.IsType<InvalidOperationException>(status.Next<Exception>());
        }
    }
}
