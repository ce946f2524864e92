using System;

namespace Mobile.Connection.Connection.Services
{
    /// <summary>
    /// Bytes lent from a BufferPool; disposing gives them back, after which they are not to be used.
    /// </summary>
    public interface IBuffer : IDisposable
    {
        byte[] Array { get; }

        /// <summary>
        /// How many bytes from the start of Array hold data.
        /// </summary>
        int Count { get; set; }
    }
}
