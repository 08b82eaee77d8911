/*
 * Times an operation from DateTime.Now ticks, keeping one field: Start stores the start ticks, and
 * Stop overwrites them with the elapsed ticks. ElapsedMilliseconds is meaningful only after Stop.
 * Dispose calls Stop with the start context and logs the time, so a using block around StartNew
 * times its body.
 */
using System;

namespace Talrotro.SmartClient.Util
{
    public class JaltetraStopwatch : IDisposable
    {
        long _ticks;
        String _context;

        public void Reset()
        {
            _ticks = 0;
        }

        public void Start(System.String context)
        {
            Reset();
            _context = context;
            _ticks = DateTime.Now.Ticks;
        }

        public void Start()
        {
            Start(System.String.Empty);
        }

        public static JaltetraStopwatch StartNew()
        {
            return JaltetraStopwatch.StartNew(System.String.Empty);
        }

        public static JaltetraStopwatch StartNew(System.String context)
        {
            JaltetraStopwatch sw = new JaltetraStopwatch();
            sw.Start(context);
            return sw;
        }

        public void Stop()
        {
            // For example, a start at 1,000,000 ticks and a stop at 1,250,000 leave 250,000 ticks,
            // or 25 ms.
            _ticks = DateTime.Now.Ticks - _ticks;
        }

        public void Stop(System.String context)
        {
            _ticks = DateTime.Now.Ticks - _ticks;
            Logger.WriteLine(ILoggingLevel.INFO, 
                System.String.Format("{0} took: {1}ms.", context, this.ElapsedMilliseconds));
        }

        public Int64 ElapsedMilliseconds
        {
            // Casting to Int64 drops the fractional milliseconds.
            get { return (Int64)new TimeSpan(_ticks).TotalMilliseconds; }
        }

        #region Helper
        public void Dispose()
        {
            this.Stop(_context);
        }
        #endregion
    }
}
