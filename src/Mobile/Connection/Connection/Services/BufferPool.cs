/*
 * Hands out byte arrays from ArrayPool<byte>.Shared wrapped in a buffer. Disposing the buffer
 * gives its array back to the pool.
 */
using System.Buffers;
using System.Threading;

namespace Mobile.Connection.Connection.Services
{
    /// <summary>
    /// Lends the byte arrays of received and sent data from the shared array pool.
    /// </summary>
    public static class BufferPool
    {
        public static IBuffer Rent(int minimumLength)
        {
            return new PooledBuffer(ArrayPool<byte>.Shared.Rent(minimumLength));
        }

        private sealed class PooledBuffer : IBuffer
        {
            private byte[] _array;

            public PooledBuffer(byte[] array)
            {
                _array = array;
            }

            public byte[] Array => _array;
            /// <summary>
            /// Number of valid bytes, which can be less than Array.Length because the pool may hand
            /// out a larger array.
            /// </summary>
            public int Count { get; set; }

            public void Dispose()
            {
                // Exchange lets only the first Dispose, even across threads, get the array and
                // return it; after that Array is null.
                var array = Interlocked.Exchange(ref _array, null);

                if (array != null)
                {
                    ArrayPool<byte>.Shared.Return(array);
                }
            }
        }
    }
}
