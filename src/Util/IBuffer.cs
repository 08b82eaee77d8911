namespace Talrotro.Util
{
    /// <summary>Represents a window on a backing byte array.</summary>
    public interface IBuffer
    {
        /// <summary>Gets the backing byte array</summary>
        byte[] buf { get; }

        /// <summary>Gets the starting position in the backing byte array</summary>
        int offset { get; }

        /// <summary>Gets the buffer size</summary>
        int size { get; }

        /// <summary>Gets or sets the size of valid data in the buffer</summary>
        int data_size { get; set; }

        /// <summary>Adds a reference to the buffer</summary>
        void Acquire();

        /// <summary>Drops a reference to the buffer</summary>
        void Release();
    }
}
