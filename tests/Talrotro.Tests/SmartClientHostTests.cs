/*
 * Exercises host-facing helpers in SmartClient.Util: the WinTrvTime clock fed by a late-bound time
 * service, the SLFlags value in the local-machine registry, GetImageByIdHelper's one-shot reply
 * callbacks, and CrossAppDomainEventProxy firing across application domains. WinTrvTime is driven
 * only through static calls, in a fixed order within one test, so each step checks the state the
 * previous step left behind. The domain test hands the proxy to a child domain through its data
 * slots and reads the child's result back the same way.
 */
using System;
using System.Collections.Concurrent;
using Microsoft.Win32;
using Talrotro.SmartClient.Util;
using Xunit;

namespace Talrotro.Tests
{
    public class SmartClientHostTests
    {
        /// <summary>
        /// The wintrv time service the host hands in: WinTrvTime finds GetTime by late binding.
        /// </summary>
        public class TimeService
        {
            private readonly TimeSpan _offset;
            private readonly bool _failing;

            public TimeService(TimeSpan offset, bool failing = false)
            {
                _offset = offset;
                _failing = failing;
            }

            public DateTime GetTime()
            {
                // The failing mode signals an error by returning DateTime.MinValue. The test
                // expects WinTrvTime to fall back to the local clock in that case.
                return _failing ? DateTime.MinValue : DateTime.Now + _offset;
            }
        }

        private static void AssertNear(DateTime expected, DateTime actual)
        {
            // One minute of leeway either way, because the expected time is computed a moment
            // before or after the clock is read.
            Assert.InRange(actual, expected.AddMinutes(-1), expected.AddMinutes(1));
        }

        [Fact]
        public void WinTrvTime_FollowsTheServiceClock_FallsBackOnErrorAndTakesPushedTime()
        {
            WinTrvTime.Initialize(new TimeService(TimeSpan.Zero, failing: true));
            AssertNear(DateTime.Now, WinTrvTime.Now);

            WinTrvTime.Initialize(new TimeService(TimeSpan.FromHours(3)));
            // Read twice to check that the three-hour offset holds on repeated calls, not only on
            // the first one.
            AssertNear(DateTime.Now.AddHours(3), WinTrvTime.Now);
            AssertNear(DateTime.Now.AddHours(3), WinTrvTime.Now);

            // A pushed time overrides the service, so the clock now reads two hours behind instead
            // of three ahead.
            WinTrvTime.SetWintrvTimeNow(DateTime.Now.AddHours(-2));
            AssertNear(DateTime.Now.AddHours(-2), WinTrvTime.Now);
        }

        [Fact]
        public void GetSLFlags_ReadsTheMachineRegistryValue()
        {
            const string parent = @"SOFTWARE\Talrotro L.P.";
            // Recorded before CreateSubKey, so the finally block deletes the parent key only when
            // this test created it and leaves an existing tree in place.
            bool existed = Registry.LocalMachine.OpenSubKey(parent) != null;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(parent + @"\SmartClient"))
            {
                try
                {
                    key.SetValue("SLFlags", 17, RegistryValueKind.DWord);
                    Assert.Equal(17u, TalrotroWin32Registry.GetSLFlags());
                    // A value of the wrong kind reads as 0, and so does a missing value after
                    // DeleteValue.
                    key.SetValue("SLFlags", "not a number");
                    Assert.Equal(0u, TalrotroWin32Registry.GetSLFlags());
                    key.DeleteValue("SLFlags");
                    Assert.Equal(0u, TalrotroWin32Registry.GetSLFlags());
                }
                finally
                {
                    if (!existed)
                    {
                        Registry.LocalMachine.DeleteSubKeyTree(parent);
                    }
                }
            }
        }

        [Fact]
        public void GetImageByIdHelper_CallsTheHandlerOnceForTheMatchingReply()
        {
            var helper = new GetImageByIdHelper();
            var replies = new BlockingCollection<string>();
            // The handler joins its four arguments into one string, so one assertion checks
            // everything passed. The BlockingCollection lets the test wait up to ten seconds in
            // case the handler runs on another thread.
            helper.RegisterProcessImageByIdCallback(7, 100, (id, corr, path, error) => replies.Add(id + " " + corr + " " + path + " " + error));
            // Correlation id 100 is still pending, so registering it again throws even for a
            // different image id. The next line shows that a null handler also throws.
            Assert.Throws<ArgumentException>(() => helper.RegisterProcessImageByIdCallback(8, 100, (id, corr, path, error) => { }));
            Assert.Throws<ArgumentNullException>(() => helper.RegisterProcessImageByIdCallback(9, 101, null));

            // a reply with another image id leaves the request pending; an unknown id is ignored
            helper.ProcessImageById(8, 100, "/img/8.png", null);
            helper.ProcessImageById(7, 999, "/img/7.png", null);
            // Only the matching image and correlation pair fires the handler, and the error text
            // none reaches it unchanged.
            helper.ProcessImageById(7, 100, "/img/7.png", "none");
            Assert.True(replies.TryTake(out string reply, 10000));
            Assert.Equal("7 100 /img/7.png none", reply);

            // A second reply for the same pair finds nothing registered and adds no entry, which
            // Assert.Empty confirms at the end.
            helper.ProcessImageById(7, 100, "/img/7.png", null);
            // Registering the same ids again is accepted, which shows the first registration was
            // removed when it fired.
            helper.RegisterProcessImageByIdCallback(7, 100, (id, corr, path, error) => replies.Add("again"));
            helper.ProcessImageById(7, 100, "/img/7.png", null);
            Assert.True(replies.TryTake(out reply, 10000));
            Assert.Equal("again", reply);
            Assert.Empty(replies);
        }

        private static void FireFromOtherDomain()
        {
            // Runs inside the child domain. The proxy comes from the parent's SetData, and
            // FireEvent is expected to run the handler back in the parent.
            var proxy = (CrossAppDomainEventProxy)AppDomain.CurrentDomain.GetData("proxy");
            proxy.FireEvent(null, EventArgs.Empty);
            // Stores this domain's name so the parent can check that the call really came from the
            // child.
            AppDomain.CurrentDomain.SetData("firedFrom", AppDomain.CurrentDomain.FriendlyName);
        }

        [Fact]
        public void CrossAppDomainEventProxy_RunsHandlersOfTheOwningDomain()
        {
            var proxy = new CrossAppDomainEventProxy();
            string handledIn = null;
            // The handler writes a local variable of the parent, which the parent sees only if the
            // handler ran in the parent domain.
            proxy.OnEvent += (sender, e) => handledIn = AppDomain.CurrentDomain.FriendlyName;
            AppDomain domain = SmartClientTestDomains.Create();
            try
            {
                domain.SetData("proxy", proxy);
                domain.DoCallBack(FireFromOtherDomain);
                Assert.Equal(AppDomain.CurrentDomain.FriendlyName, handledIn);
                Assert.Equal(domain.FriendlyName, domain.GetData("firedFrom"));
            }
            finally
            {
                // Unloading in finally keeps the child domain from outliving a failed assertion.
                AppDomain.Unload(domain);
            }
        }
    }
}
