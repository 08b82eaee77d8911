using System;
using System.Collections.Generic;
using System.Threading;
using Talrotro.Util;

namespace Talrotro.Util
{
    /// <summary>This class implements IAsyncResult for asynchronous 
    /// operation that depends on other asynchronous operations. </summary>
    /// <remarks>
    ///  Example: An asynchronous send operation may require that two asynchronous writes 
    ///  complete before it can be completed.<P />
    ///  <code> 
    ///  CompositeAsyncResult ar = new CompositeAsyncResult(callback, null);
    ///    
    ///  // Registers two asynchronous send operations. 
    ///  ar.SetChildAsyncResults(
    ///     new List&lt;IAsyncResult&gt;() { _upstream.BeginSend(buffer1, offset, count, ar.ChildCompleteCallback, null),
    ///                                 _upstream.BeginSend(buffer2, offset, count, ar.ChildCompleteCallback, null) },
    ///     _upstream.EndSend);
    /// 
    /// return ar;
    /// </code></remarks>
    public class CompositeAsyncResult : AsyncResult
    {
        /// <summary>Constructs an instance of <see cref="CompositeAsyncResult"/>.</summary>
        /// <param name="callback">Callback (called after the operation completes whether it's synchronous or asynchronous).
        /// Can be null.</param>
        /// <param name="state">State object to hold by the CompositeAsyncResult.</param>
        public CompositeAsyncResult(AsyncCallback callback, object state)
            : base(callback, state)
        {
        }

        /// <summary>
        /// Sets the child asynchronous operations this operation waits for.
        /// </summary>
        /// <param name="childAsyncResults">Asynchronous result(s) of child operation(s). </param>
        /// <param name="endDelegate">Callback to call the child asynchronous operation for each <see cref="IAsyncResult"/>
        /// in the <paramref name="childAsyncResults">list of the child results</paramref>. 
        /// Typically, it is the EndReceive method for System.Net.Sockets.Socket</param>        
        public void SetChildAsyncResults(List<IAsyncResult> childAsyncResults, EndDelegate endDelegate)
        {
            // Total is one more than the child count because SetChildAsyncResults itself counts as
            // one increment, so completion cannot start before the list and delegate are in place.
            _total = childAsyncResults.Count + 1;
            _asyncResults = childAsyncResults;
            _endDelegate = endDelegate;
            CheckComplete();
        }

        /// <summary>
        /// AsyncCallback to be passed and called when child asynchronous operation completes
        /// </summary>
        /// <param name="ar">Asynchronous operation that called <paramref name="ChildCompleteCallback" />.</param>
        public void ChildCompleteCallback(IAsyncResult ar)
        {
            CheckComplete();
        }

        private void CheckComplete()
        {
            // Every child callback and the call from SetChildAsyncResults add one; only the call
            // that brings the count to total proceeds.
            var count = Interlocked.Increment(ref _count);
            // A compare with equal value and comparand only reads _total atomically.
            var total = Interlocked.CompareExchange(ref _total, count, count);

            // Continue if all asynchronous operations have completed (if count < total, there is 
            // at least one asynchronous operation that hasn't been completed)
            if (total != count)
                return;

            // Every child is ended even after a failure; only the last error seen is kept.
            Exception error = null;

            // Make sure that all child asynchronous operations complete by calling
            // End function.
            foreach (IAsyncResult ar in _asyncResults)
            {
                try
                {
                    _endDelegate(ar);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            }

            if (error != null)
            {
                // A failure is reported via Fail, so End throws ApplicationException wrapping the
                // child's error.
                Fail(error);
                return;
            }

            Complete();
        }

        /// <summary>
        /// Asynchronous operation(s) required by the downstream asynchronous operation
        /// </summary>
        private List<IAsyncResult> _asyncResults = new List<IAsyncResult>();

        /// <summary>
        /// Delegate to be called in this class to complete child asynchronous operation
        /// </summary>
        private EndDelegate _endDelegate;

        private int _count;
        /// <summary>
        /// The large starting total keeps child callbacks that arrive before SetChildAsyncResults
        /// from reaching the total; with 2 children it becomes 3.
        /// </summary>
        private volatile int _total = 10000;
    }
}
