using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace Talrotro.Util
{
    /// <summary>Monitors performance of <see cref="ThreadNeutralDispatcher"/></summary>
    public class DispatcherPerformanceMonitor : ThreadNeutralDispatcher.IPerformanceMonitor
    {
        /// <summary>
        /// Configuration of monitoring policy. This class is not thread-safe so that the
        /// settings must be done before starting the monitoring activity
        /// </summary>
        public class Config
        {
            /// <summary>
            /// Constructs the configuration object
            /// </summary>
            /// <param name="queueDepthWatermark">Threshold in the queue depth</param>
            /// <param name="delayMillisecondsWatermark">Threshold in milliseconds taken by an item being queued until it is dequeued</param>
            /// <param name="alertThrottleMilliseconds">Consecutive alert events are suppressed for this interval.</param>
            public Config(int queueDepthWatermark, int delayMillisecondsWatermark, int alertThrottleMilliseconds)
            {
                this.QueueDepthWatermark = queueDepthWatermark;
                this.DelayMillisecondsWatermark = delayMillisecondsWatermark;
                this.AlertThrottleMilliseconds = alertThrottleMilliseconds;
            }

            /// <summary>
            /// Stopwatch ticks per millisecond; at 10,000,000 ticks per second this is 10,000.
            /// </summary>
            internal static readonly double _freq_ms = (double)Stopwatch.Frequency / 1000;

            /// <summary>Watermark for queue depth</summary>
            public int QueueDepthWatermark;

            /// <summary>Watermark for delay</summary>
            public int DelayMillisecondsWatermark
            {
                get { return _delayMillisecondsWatermark; }
                set
                {
                    _delayMillisecondsWatermark = value;
                    // The tick threshold is recomputed on each set, so the two watermarks stay
                    // consistent.
                    this._delayTicksWatermark = (long)(value * _freq_ms);
                }
            }
            private int _delayMillisecondsWatermark;

            internal long DelayTicksWatermark
            {
                get { return _delayTicksWatermark; }
            }
            private long _delayTicksWatermark;

            /// <summary>If an alert event happens within this milliseconds after the previous alert event,
            /// the second event will be suppressed. This avoids excessive number of alert events. Set 0
            /// to disable throttling</summary>
            public int AlertThrottleMilliseconds = 1000;
        }

        /// <summary>Event argument for queue depth alerts</summary>
        public class QueueDepthAlertEventArgs : EventArgs
        {
            /// <summary>Constructs object</summary>
            /// <param name="queueDepth">The queue depth that triggered the event</param>
            /// <param name="queueDepthWatermark">threshold of queue depth when the event triggered</param>
            public QueueDepthAlertEventArgs(int queueDepth, int queueDepthWatermark)
            {
                this.QueueDepth = queueDepth;
                this.QueueDepthWatermark = queueDepthWatermark;
            }

            /// <summary><see cref="Config.QueueDepthWatermark"/></summary>
            public readonly int QueueDepthWatermark;

            /// <summary>Queue depth at the time the event triggered</summary>
            public readonly int QueueDepth;
        }

        /// <summary>Event argument for delay alerts</summary>
        public class DelayAlertEventArgs : EventArgs
        {
            /// <summary>Constructs a new object</summary>
            /// <param name="delayMilliseconds">The delay that triggered the event</param>
            /// <param name="delayMillisecondsWatermark">threshold of delay when the event triggered</param>
            public DelayAlertEventArgs(int delayMilliseconds,  int delayMillisecondsWatermark)
            {
                this.DelayMilliseconds = delayMilliseconds;
                this.DelayMillisecondsWatermark = delayMillisecondsWatermark;
            }

            /// <summary><see cref="Config.DelayMillisecondsWatermark"/></summary>
            public int DelayMillisecondsWatermark;

            /// <summary>Delay at the time the event triggered</summary>
            public int DelayMilliseconds;
        }

        /// <summary>Holds statistics</summary>
        public class Statistics
        {
            /// <summary>Total queue depth check attempts</summary>
            public int TotalQueueDepthCheck;

            /// <summary>Max queue depth ever seen</summary>
            public int MaxQueueDepth;

            /// <summary>Total number of queue depth alerts</summary>
            public int QueueDepthAlerts;

            /// <summary>Number of queue depth alerts actually notified without throttling</summary>
            public int QueueDepthAlertsNotified;

            /// <summary>Total delay check attempts</summary>
            public int TotalDelayCheck;

            /// <summary>Max delay in Tick ever seen</summary>
            public long MaxDelayTicks;

            /// <summary>Max delay in milliseconds ever seen</summary>
            public double MaxDelayMilliseconds { get { return MaxDelayTicks / Config._freq_ms; } }
            
            /// <summary>Total number of delay alerts</summary>
            public int DelayAlerts;
            
            /// <summary>Number of delay alerts actually notified without throttling</summary>
            public int DelayAlertsNotified;

            /// <summary>returns text representation of the instance</summary>
            /// <returns>text representation</returns>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("TotalQueueDepthCheck     = {0}", TotalQueueDepthCheck).AppendLine();
                sb.AppendFormat("MaxQueueDepth            = {0}", MaxQueueDepth).AppendLine();
                sb.AppendFormat("QueueDepthAlerts         = {0}", QueueDepthAlerts).AppendLine();
                sb.AppendFormat("QueueDepthAlertsNotified = {0}", QueueDepthAlertsNotified).AppendLine();
                sb.AppendFormat("TotalDelayCheck          = {0}", TotalDelayCheck).AppendLine();
                sb.AppendFormat("MaxDelayMilliseconds     = {0}", MaxDelayMilliseconds).AppendLine();
                sb.AppendFormat("DelayAlerts              = {0}", DelayAlerts).AppendLine();
                sb.AppendFormat("DelayAlertsNotified      = {0}", DelayAlertsNotified).AppendLine();
                return sb.ToString();
            }
        }

        /// <summary>Constructs a new instance</summary>
        /// <param name="config">Monitoring policy and hooks</param>
        public DispatcherPerformanceMonitor(Config config)
        {
            this._config = config;
        }


        /// <summary>Monitoring statistics</summary>
        public readonly Statistics Stats = new Statistics();


        /// <summary>Subscribe this event to be notified when the queue depth goes over the watermark</summary>
        public event EventHandler<QueueDepthAlertEventArgs> QueueDepthAlert;

        /// <summary>Subscribe this event to be notified when the delay goes over the watermark</summary>
        public event EventHandler<DelayAlertEventArgs> DelayAlert;

        #region IPerformanceMonitor Members

        /// <summary>Checks queue depth and fires event if the watermark condition is violated</summary>
        /// <param name="queueDepth">Current queue depth</param>
        /// <remarks>This is not a thread-safe method. If this instance is applied to multiple ThreadNeutralDispatcher
        /// instance. You should have this as your callback, and apply your own synchronization policy.
        /// If you are confident that the ThreadNeutralDispatcher resides on a thread, you can ignore
        /// this concern, as the ThreadNeutralDispatcher designates one thread single-handedly.</remarks>
        public void CheckQueueDepth(int queueDepth)
        {
            Interlocked.Increment(ref Stats.TotalQueueDepthCheck);

            var handlers = QueueDepthAlert;
            int watermark = this._config.QueueDepthWatermark;

            // Nothing is measured further with no subscriber or a watermark of zero or less; only
            // the check count grows.
            if (handlers == null || watermark <= 0)
                return;

            CompareSetMax(ref this.Stats.MaxQueueDepth, queueDepth);

            // The depth alert fires at the watermark or above.
            if (queueDepth >= watermark)
            {
                Interlocked.Increment(ref Stats.QueueDepthAlerts);
                // Over-watermark events are always counted; only notification is throttled.
                if (CanAlert(ref this._prevQueueDepthAlertTime))
                {
                    Interlocked.Increment(ref Stats.QueueDepthAlertsNotified);
                    handlers.Invoke(this, new QueueDepthAlertEventArgs(queueDepth, watermark));
                }
            }
        }

        /// <summary>Checks delay and fires event if the watermark condition is violated</summary>
        /// <param name="from">ticks when it hit the beginning queue</param>
        /// <param name="to">ticks when dequeued.</param>
        public void CheckDelay(long from, long to)
        {
            Interlocked.Increment(ref Stats.TotalDelayCheck);

            var handlers = DelayAlert;
            long watermark = this._config.DelayTicksWatermark;

            if (handlers == null || watermark <= 0)
                return;

            // Both values are Stopwatch ticks, so the difference is converted with the ticks per
            // millisecond.
            long delayTicks = to - from;
            CompareSetMax(ref this.Stats.MaxDelayTicks, delayTicks);

            // Unlike queue depth, a delay alert needs to exceed the watermark strictly.
            if (delayTicks > watermark)
            {
                Interlocked.Increment(ref Stats.DelayAlerts);
                if (CanAlert(ref this._prevDelayAlertTime))
                {
                    Interlocked.Increment(ref Stats.DelayAlertsNotified);
                    // With 10,000 ticks per ms, a delay of 250,000 ticks reports 25 ms.
                    long ms = (long)(delayTicks / Config._freq_ms);
                    handlers.Invoke(this, new DelayAlertEventArgs((int)ms, _config.DelayMillisecondsWatermark));
                }
            }
        }
        #endregion IPerformanceMonitor Members

        /// <summary>Configuration</summary>
        private Config _config;
        /// <summary>
        /// Both start at DateTime.MinValue, so the first alert of each kind is never throttled.
        /// </summary>
        private DateTime _prevQueueDepthAlertTime, _prevDelayAlertTime;


        /// <summary>Checks whether throttling wait period is passed</summary>
        /// <param name="prevAlertTime">time prev alert happend</param>
        /// <returns>true if alert is allowed</returns>
        protected bool CanAlert(ref DateTime prevAlertTime)
        {
            // A throttle of zero or less notifies every alert.
            if (this._config.AlertThrottleMilliseconds <= 0)
                return true;

            DateTime now = DateTime.Now;
            TimeSpan deltaSpan = now - prevAlertTime;
            double deltaMilliseconds = deltaSpan.TotalMilliseconds;
            // An alert exactly at the throttle interval is suppressed; only suppressed alerts
            // leave the previous time unchanged.
            bool allowed = (deltaMilliseconds > _config.AlertThrottleMilliseconds);

            if (allowed)
            {
                prevAlertTime = now;
            }
            return allowed;
        }

        /// <summary>thread-safe and lock-free utility method that sets max value to <paramref name="location"/></summary>
        /// <param name="location">Original value location</param>
        /// <param name="value">new incoming value</param>
        /// <returns>greater value</returns>
        private int CompareSetMax(ref int location, int value)
        {
            int oldMax;
            do
            {
                // The current maximum is re-read each try, so a larger value written concurrently
                // is never overwritten with a smaller one.
                oldMax = location;
                if (value <= oldMax)
                    return oldMax;
            }
            while (Interlocked.CompareExchange(ref location, value, oldMax) != oldMax);
            return value;
        }

        /// <summary>thread-safe and lock-free utility method that sets max value to <paramref name="location"/></summary>
        /// <param name="location">Original value location</param>
        /// <param name="value">new incoming value</param>
        /// <returns>greater value</returns>
        private long CompareSetMax(ref long location, long value)
        {
            long oldMax;
            do
            {
                // The loop retries until the value is written or a value at least as large is
                // already stored.
                oldMax = location;
                if (value <= oldMax)
                    return oldMax;
            }
            while (Interlocked.CompareExchange(ref location, value, oldMax) != oldMax);
            return value;
        }
    };
}
