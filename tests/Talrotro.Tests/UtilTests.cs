/*
 * Unit tests for the utility layer, run with xUnit. They cover reference-counted buffers from a
 * static pool and from a chunked pool. They also cover hand-completed async results, including a
 * composite that ends only when every child has ended. The dispatchers tested either queue calls
 * behind a gate or feed a performance monitor that raises depth and delay alerts. The message
 * framing tests write fields across several buffers, read them back from split input and refuse
 * damaged frames. Each test builds its own objects, except for the static BufferPool.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Talrotro.Util;
using Xunit;

namespace Talrotro.Tests
{
    public class BufferPoolTests
    {
        [Fact]
        public void BufferPool_GetReturnReport_CountsRefsAndStreams()
        {
            IBuffer buf = BufferPool.Get();
            // A fresh buffer has the pool's full capacity but holds no data yet.
            Assert.Equal(BufferPool.BUF_SIZE, buf.size);
            Assert.Equal(0, buf.data_size);
            // Get hands out one reference, and Acquire raises the count to two. The two Releases
            // bring it to zero, so a third Release throws.
            buf.Acquire();
            buf.Release();
            buf.Release();
            Assert.Throws<InvalidOperationException>(() => buf.Release());

            // Only the labels in the report are checked, not the counts. BufferPool is static, so
            // its counters also include work done by other tests.
            string report = BufferPool.Report();
            Assert.Contains("GetCount = ", report);
            Assert.Contains("InMsgStream  new=", report);
            Assert.Contains("OutMsgStream new=", report);
        }

        [Fact]
        public void DynamicBufferPool_GrowsByChunkAndDropsFreeChunkAboveMinimum()
        {
            // With these arguments each chunk holds two buffers. The first two Gets fill one
            // chunk, and the third forces a second allocation, so c.buf is a different array from
            // a.buf.
            var pool = new DynamicBufferPool(16, 2, 0, 0);
            IBuffer a = pool.Get(), b = pool.Get(), c = pool.Get();
            Assert.NotSame(a.buf, c.buf);
            Assert.Contains("AllocCount = 2", Report(pool));

            // Releasing c leaves its whole chunk free. With a minimum of 0 the pool frees that
            // chunk at once, leaving one sub pool.
            c.Release();
            Assert.Contains("DeallocCount = 1", Report(pool));
            Assert.Contains("total num of sub pools = 1", Report(pool));

            // a buffer whose chunk was dropped is no longer the pool's
            Assert.Throws<InvalidOperationException>(() => pool.Return(c));
            // The constructor throws ArgumentException when the third argument is 3 and the fourth
            // is 1. It accepts 0 and 0, and 1 and 1.
            Assert.Throws<ArgumentException>(() => new DynamicBufferPool(16, 2, 3, 1));
        }

        [Fact]
        public void DynamicBufferPool_KeepsMinimumChunksWhenAllFree()
        {
            // Here the pool holds one chunk that it must keep. Freeing the only buffer deallocates
            // nothing, and the next Get returns that same buffer object.
            var pool = new DynamicBufferPool(16, 1, 1, 1);
            IBuffer a = pool.Get();
            a.Release();
            Assert.Contains("DeallocCount = 0", Report(pool));
            Assert.Same(a, pool.Get());
        }

        private static string Report(DynamicBufferPool pool)
        {
            var sb = new System.Text.StringBuilder();
            pool.Report(sb);
            return sb.ToString();
        }
    }

    public class AsyncResultTests
    {
        /// <summary>
        /// A bare AsyncResult with no callback or state, which the tests finish by hand through
        /// Complete or Fail.
        /// </summary>
        private class Child : AsyncResult<int>
        {
            public Child() : base(null, null) { }
        }

        /// <summary>
        /// The composite calls this for each child to collect its result or rethrow its error.
        /// </summary>
        private static int EndChild(IAsyncResult ar)
        {
            return ((Child)ar).End();
        }

        [Fact]
        public void CompositeAsyncResult_CompletesWhenAllChildrenEnd()
        {
            int calls = 0;
            var composite = new CompositeAsyncResult(ar => calls++, "state");
            var first = new Child();
            var second = new Child();
            // Two children are registered, so the composite stays open until both have been
            // reported through ChildCompleteCallback.
            composite.SetChildAsyncResults(new List<IAsyncResult> { first, second }, EndChild);

            first.Complete(1);
            composite.ChildCompleteCallback(first);
            Assert.False(composite.IsCompleted);

            second.Complete(2);
            composite.ChildCompleteCallback(second);
            Assert.True(composite.IsCompleted);
            // End(0) waits no time at all but still returns true, because the composite is already
            // complete. The user callback ran exactly once.
            Assert.True(composite.End(0));
            Assert.Equal(1, calls);
            Assert.Equal("state", composite.AsyncState);
        }

        [Fact]
        public void CompositeAsyncResult_FailsWithChildError()
        {
            var composite = new CompositeAsyncResult(null, null);
            var child = new Child();
            // a child that ends before the list is set is counted once the list arrives
            child.Fail(new IOException("child"));
            composite.ChildCompleteCallback(child);
            composite.SetChildAsyncResults(new List<IAsyncResult> { child }, EndChild);

            // The error is wrapped twice. The composite throws an ApplicationException, whose
            // inner exception is the one the child's End threw, and that one wraps the original
            // IOException.
            var error = Assert.Throws<ApplicationException>(() => composite.End());
            Assert.IsType<ApplicationException>(error.InnerException);
            Assert.IsType<IOException>(error.InnerException.InnerException);
        }

        [Fact]
        public void AsyncResult_WaitsForCompletionFromAnotherThreadAndTimesOut()
        {
            var ar = new AsyncResult<string>(null, null);
            // End(10) throws TimeoutException when nothing completes within 10 ms, and the wait
            // handle stays unsignalled afterwards.
            Assert.Throws<TimeoutException>(() => ar.End(10));
            Assert.False(ar.AsyncWaitHandle.WaitOne(0));

            // Completion comes from a pool thread. End blocks until it arrives, so the result
            // counts as not completed synchronously.
            ThreadPool.QueueUserWorkItem(_ => ar.Complete("done"));
            Assert.Equal("done", ar.End());
            Assert.False(ar.CompletedSynchronously);
            Assert.True(ar.AsyncWaitHandle.WaitOne(0));
        }
    }

    public class DispatcherTests
    {
        [Fact]
        public void GatedDispatcher_QueuesUntilOpenThenRunsInOrder()
        {
            var gate = new GatedDispatcher();
            var order = new List<string>();
            gate.BeginInvoke(() => order.Add("a"));
            gate.BeginInvoke(s => order.Add(s), "b");
            // The generic overload returns an IAsyncResult. Its result, 2 + 3 = 5, can only be
            // read through EndInvoke after the gate opens.
            IAsyncResult ar = gate.BeginInvoke<int, int, int>((x, y) => x + y, 2, 3, null, null);
            Assert.Empty(order);
            Assert.False(ar.IsCompleted);
            Assert.False(gate.WaitHandleForOpen.WaitOne(0));

            // Open runs the queued calls in the order they were made and signals
            // WaitHandleForOpen.
            gate.Open();
            Assert.Equal(new[] { "a", "b" }, order);
            Assert.Equal(5, gate.EndInvoke<int>(ar));
            Assert.True(gate.IsOpen);
            Assert.True(gate.WaitHandleForOpen.WaitOne(0));

            // Once the gate is open, calls run at once, so "c" is already in the list when the
            // next line checks it.
            gate.BeginInvoke(() => order.Add("c"));
            Assert.Equal("c", order[2]);
            // 1 / 0 throws while the call runs. EndInvoke rethrows it inside an
            // ApplicationException, and the result is marked as completed synchronously.
            IAsyncResult failed = gate.BeginInvoke<int, int>(x => 1 / x, 0, null, null);
            Assert.True(failed.CompletedSynchronously);
            var error = Assert.Throws<ApplicationException>(() => gate.EndInvoke<int>(failed));
            Assert.IsType<DivideByZeroException>(error.InnerException);
        }

        [Fact]
        public void ThreadNeutralDispatcher_MonitorSeesDepthAndDelayAlerts()
        {
            // In this test, depth alerts fire at a depth of 2 or more, and delay alerts fire at a
            // wait of 10 ms or more.
            var monitor = new DispatcherPerformanceMonitor(new DispatcherPerformanceMonitor.Config(2, 10, 0));
            var depths = new List<int>();
            var delays = new List<int>();
            monitor.QueueDepthAlert += (s, e) => depths.Add(e.QueueDepth);
            monitor.DelayAlert += (s, e) => delays.Add(e.DelayMilliseconds);
            var ran = new List<int>();
            var dispatcher = new ThreadNeutralDispatcher(false) { PerformanceMonitor = monitor };
            // Queue depths reach 1, 2 and 3, but only 2 and 3 cross the watermark, giving depths
            // {2, 3}.
            for (int i = 0; i < 3; i++)
            {
                int n = i;
                dispatcher.EnqueueCallback(new CallbackWorkItem { Callback = (s, e) => ran.Add(n) });
            }
            // Each item waits at least 30 ms before Dispatch runs it, so all three exceed 10 ms
            // and each raises a delay alert.
            Thread.Sleep(30);
            dispatcher.Dispatch();

            Assert.Equal(new[] { 0, 1, 2 }, ran);
            Assert.Equal(new[] { 2, 3 }, depths);
            Assert.Equal(3, delays.Count);
            Assert.All(delays, d => Assert.True(d >= 10));
            Assert.Equal(3, monitor.Stats.TotalDelayCheck);
            Assert.Equal(3, monitor.Stats.MaxQueueDepth);

            dispatcher.Dispose();
            // After Dispose, enqueueing is refused with ObjectDisposedException.
            Assert.Throws<ObjectDisposedException>(() => dispatcher.EnqueueCallback(new CallbackWorkItem()));
        }

        [Fact]
        public void DispatcherPerformanceMonitor_ThrottlesAlertsAndIgnoresUnwatched()
        {
            var monitor = new DispatcherPerformanceMonitor(new DispatcherPerformanceMonitor.Config(1, 0, 60000));
            int alerts = 0;
            monitor.QueueDepthAlert += (s, e) => alerts++;
            // A depth of 1 raises an alert and notifies. A depth of 5 is counted as an alert but
            // not notified, since the 60000 window is still open. A depth of 0 is below the
            // watermark.
            monitor.CheckQueueDepth(1);
            monitor.CheckQueueDepth(5);
            monitor.CheckQueueDepth(0);
            Assert.Equal(1, alerts);
            Assert.Equal(2, monitor.Stats.QueueDepthAlerts);
            Assert.Equal(1, monitor.Stats.QueueDepthAlertsNotified);

            // a delay watermark of 0 turns delay checking off
            monitor.DelayAlert += (s, e) => alerts++;
            // Even the largest possible delay triggers no alert and leaves the recorded maximum at
            // 0.
            monitor.CheckDelay(0, long.MaxValue);
            Assert.Equal(1, alerts);
            Assert.Equal(0, monitor.Stats.MaxDelayTicks);
        }
    }

    public class MsgStreamTests
    {
        [Fact]
        public void Frame_RoundTripsAcrossBuffersAndSplitArrival()
        {
            // 3000 seeded random bytes make the payload repeatable and large enough to spill into
            // more than one buffer.
            var big = new byte[3000];
            new Random(1).NextBytes(big);
            var outStream = new OutMsgStream();
            outStream.Write(42);
            outStream.Write(true);
            outStream.Write("héllo");
            // A null string is written as null and read back as null, separate from an empty
            // string.
            outStream.Write((string)null);
            outStream.Write(big);
            // Complete closes the stream, and any later Write throws.
            outStream.Complete();
            Assert.True(outStream.Buffers.Count > 1);
            Assert.Throws<InvalidOperationException>(() => outStream.Write(1));

            byte[] frame = Flatten(outStream);
            // The frame must end with this fixed four-byte tail, which the reader checks.
            Assert.Equal(0x55555555u, BitConverter.ToUInt32(frame, frame.Length - 4));
            outStream.Release();

            // the frame arrives in pieces, followed by the start of the next one
            byte[] wire = new byte[frame.Length + 3];
            frame.CopyTo(wire, 0);
            var inStream = new InMsgStream();
            int taken = 0;
            for (int off = 0; off < wire.Length && !inStream.IsComplete; off += 7)
            {
                taken += inStream.Append(wire, off, Math.Min(7, wire.Length - off));
            }
            Assert.True(inStream.IsComplete);
            Assert.Equal(frame.Length, taken);
            Assert.Equal(42, inStream.ReadInt32());
            Assert.True(inStream.ReadBool());
            Assert.Equal("héllo", inStream.ReadString());
            Assert.Null(inStream.ReadString());
            Assert.Equal(big, inStream.ReadBytes());
            // Once every field has been read, any further read throws EndOfStreamException.
            Assert.Throws<EndOfStreamException>(() => inStream.ReadBool());
            inStream.Release();
        }

        [Fact]
        public void Frame_WithBadTailOrLengthIsRefused()
        {
            var outStream = new OutMsgStream();
            outStream.Write("x");
            outStream.Complete();
            byte[] frame = Flatten(outStream);
            outStream.Release();
            // Flipping the last byte breaks the tail marker, so Append refuses the frame.
            frame[frame.Length - 1] ^= 0xFF;
            Assert.Throws<InvalidDataException>(() => new InMsgStream().Append(frame, 0, frame.Length));

            // A negative value in the leading four bytes is rejected as soon as those four bytes
            // arrive.
            byte[] negative = BitConverter.GetBytes(-5);
            Assert.Throws<InvalidDataException>(() => new InMsgStream().Append(negative, 0, 4));
        }

        /// <summary>
        /// Concatenates each buffer's data_size bytes, starting at its offset. The total must equal
        /// the stream's Length.
        /// </summary>
        private static byte[] Flatten(OutMsgStream stream)
        {
            var ms = new MemoryStream();
            foreach (IBuffer buf in stream.Buffers)
            {
                ms.Write(buf.buf, buf.offset, buf.data_size);
            }
            Assert.Equal(stream.Length, (int)ms.Length);
            return ms.ToArray();
        }
    }
}
