/*
 * Contract, marked Obsolete, for making and removing four endpoint kinds. Each kind has a
 * Begin/End pair and a blocking Create. Both take a name, a listener of that kind's listener
 * interface and a ConnectionInfo. Message endpoints also take an IMsgFactory, and both service
 * kinds take an IServiceMsgFactory. The IAsyncResult from each Begin call goes to the End call of
 * the same kind, which returns the endpoint. Endpoints are handed back through DestroyEndPoint,
 * and the manager itself is IDisposable.
 */
using System;

namespace Talrotro.Messaging
{
    /// <summary>
    /// Interface for endpoint creator.  End point is a logical application communication
    /// channel associated with a client channel object.  Each channel can have multiple
    /// end point objects with different types.
    /// </summary>
    [Obsolete]
    public interface IEndPointManager : IDisposable
    {
        /// <summary>
        /// The callback and state follow the standard async pattern; the endpoint only comes from
        /// EndCreateMsgStreamEndPoint, given the returned IAsyncResult.
        /// </summary>
        IAsyncResult BeginCreateMsgStreamEndPoint(
            string name,
            IMsgStreamEndPointEventListener eventListener,
            ConnectionInfo connInfo,
            AsyncCallback callback,
            object state);
        IMsgStreamEndPoint EndCreateMsgStreamEndPoint(IAsyncResult ar);
        IMsgStreamEndPoint CreateMsgStreamEndPoint(
            string name,
            IMsgStreamEndPointEventListener eventListener,
            ConnectionInfo connInfo);

        IAsyncResult BeginCreateMsgEndPoint(
            string name,
            IMsgFactory msgFactory,
            IMsgEndPointEventListener eventListener,
            ConnectionInfo connInfo,
            AsyncCallback callback,
            object state);
        IMsgEndPoint EndCreateMsgEndPoint(IAsyncResult ar);
        IMsgEndPoint CreateMsgEndPoint(
            string name,
            IMsgFactory msgFactory,
            IMsgEndPointEventListener eventListener,
            ConnectionInfo connInfo);

        /// <summary>
        /// One IServiceMsgFactory serves both requests and responses, since it has a creator for
        /// each.
        /// </summary>
        IAsyncResult BeginCreateServiceMsgEndPoint(
            string name,
            IServiceMsgFactory serviceMsgFactory,
            IServiceMsgEndPointEventListener eventListener,
            ConnectionInfo connInfo,
            AsyncCallback callback,
            object state);
        IServiceMsgEndPoint EndCreateServiceMsgEndPoint(IAsyncResult ar);
        IServiceMsgEndPoint CreateServiceMsgEndPoint(
            string name,
            IServiceMsgFactory serviceMsgFactory,
            IServiceMsgEndPointEventListener eventListener,
            ConnectionInfo connInfo);

        IAsyncResult BeginCreateServiceEndPoint(
            string name,
            IServiceMsgFactory serviceMsgFactory,
            IServiceEndPointEventListener eventListener,
            ConnectionInfo connInfo,
            AsyncCallback callback,
            object state);
        IServiceEndPoint EndCreateServiceEndPoint(IAsyncResult ar);
        IServiceEndPoint CreateServiceEndPoint(
            string name,
            IServiceMsgFactory serviceMsgFactory,
            IServiceEndPointEventListener eventListener,
            ConnectionInfo connInfo);

        /// <summary>
        /// There are four overloads, one per endpoint interface, so the overload called follows the
        /// argument's static type.
        /// </summary>
        void DestroyEndPoint(IMsgStreamEndPoint endPoint);
        void DestroyEndPoint(IMsgEndPoint endPoint);
        void DestroyEndPoint(IServiceMsgEndPoint endPoint);
        void DestroyEndPoint(IServiceEndPoint endPoint);
        void ClearAllEndPoints();
    }
}
