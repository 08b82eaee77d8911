namespace Talrotro.Util
{
    /// <summary>A pool that hands out buffers and takes them back.</summary>
    public interface IBufferPool
    {
        /// <summary>retrieves a buffer</summary>
        /// <returns>a buffer</returns>
        IBuffer Get();

        /// <summary>returns a buffer retrieved by Get</summary>
        /// <param name="buf">the buffer</param>
        void Return(IBuffer buf);
    }
}
