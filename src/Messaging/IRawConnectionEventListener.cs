namespace Talrotro.Messaging
{
    /// <summary>
    /// Interface for raw IO event listener.  This is the event listener
    /// listening on the associated raw connection's event.
    /// </summary>
    public interface IRawConnectionEventListener
    {
        /// <summary>
        /// Raw connection errors are reported here rather than thrown.
        /// </summary>
        void OnError(RawConnection sender, System.Exception error);
        /// <summary>
        /// Delivers bytes as they arrive, with no message framing applied.
        /// </summary>
        void OnDataArrived(RawConnection sender, DataArrivedEventArgs args);
    }
}
