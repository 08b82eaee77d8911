using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Reflection;



namespace Talrotro.SmartClient.Util
{
    /// <summary>
    /// Wintrv time, taken as local clock plus a cached offset that is refreshed from the service.
    /// </summary>
    public static class WinTrvTime
    {
        /// <summary>
        /// Time after which it's safe to re-synch with wintrv (as the clock
        /// may become out of sync).
        /// </summary>
        static readonly TimeSpan MinInterval = TimeSpan.FromMinutes(10);

        static readonly Stopwatch SinceLastUsed = new Stopwatch();
        static readonly Object Sync = new object();

        static Object _service;
        static TimeSpan _delta;

        /// <summary>
        /// Gets the time for wintrv (adjusting for client/wintrv clock difference).
        /// </summary>
        public static DateTime Now
        {
            get
            {
                if (_service == null)
                    return DateTime.Now; // no service, so assume the single client on the machine
                // Resyncs after 10 minutes, or when no sync has happened yet because the stopwatch
                // has never started.
                if (SinceLastUsed.Elapsed > MinInterval || !SinceLastUsed.IsRunning)
                    return GetOrComputeTime(); // may be out of sync with wintrv, so resynch
                return ComputeTime(); // use the last known delta
            }
        }

        /// <summary>
        /// Initializes the wintrv time service.
        /// </summary>
        /// <param name="service">The reference to the service.</param>
        public static void Initialize(Object service)
        {
            lock (Sync)
            {
                _service = service;
                try {
                    // Each Initialize call adds another handler. A system clock change forces a
                    // resync.
                    SystemEvents.TimeChanged +=
                        delegate { GetOrComputeTime(); };
                } catch( Exception e ) {
                    Logger.LogException( e );
                }

            }
        }

        public static void SetWintrvTimeNow( DateTime wintrvNow )
        {
            lock( Sync )
            {
                // An offset pushed from outside restarts the 10-minute window just like a pulled
                // sync.
                _delta = wintrvNow - DateTime.Now;
                SinceLastUsed.Reset();
                SinceLastUsed.Start();
            }
        }

        private static DateTime GetOrComputeTime()
        {
            lock (Sync)
            {
                try
                {
                    DateTime wintrvNow = GetFromWinTrv();
                    _delta = wintrvNow - DateTime.Now;
                    return wintrvNow;
                }
                catch (Exception e)
                {
                    Logger.WriteLine(ILoggingLevel.WARN, "Time service failed, using system time. Message: {0}", e);
                    // On failure the last offset is reused. The stopwatch is not restarted, so the
                    // next read tries the service again.
                    return ComputeTime();
                }
            }
        }

        private static DateTime ComputeTime()
        {
            return DateTime.Now + _delta;
        }

        private static DateTime GetFromWinTrv()
        {
            if (_service == null)
                throw new InvalidOperationException("WinTrv time service is not initialized");

            Type type = _service.GetType();
            // Late-bound call to a public instance GetTime() that must return a DateTime, or the
            // cast throws.
            var timeObj = (DateTime)type.InvokeMember("GetTime",
                BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.Instance,
                null, _service, null);
            // DateTime.MinValue is treated as the service's error signal.
            if (timeObj == DateTime.MinValue)
                throw new Exception("WinTrv time service encountered error");

            SinceLastUsed.Reset();
            SinceLastUsed.Start();
            return timeObj;
        }
    }
}
