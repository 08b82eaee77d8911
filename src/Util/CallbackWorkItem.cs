using System;

namespace Talrotro.Util
{
    /// <summary>A unit of work queued on a <see cref="ThreadNeutralDispatcher"/>.</summary>
    public class CallbackWorkItem
    {
        /// <summary>The method to run; the sender is the dispatcher that runs it.</summary>
        public EventHandler<CallbackArgs> Callback;

        /// <summary>Stopwatch ticks when the item was queued.</summary>
        internal long EnqueuedTicks;
    }
}
