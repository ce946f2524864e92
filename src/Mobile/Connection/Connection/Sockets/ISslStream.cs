using System;
using System.Threading;
using System.Threading.Tasks;

namespace Mobile.Connection.Connection.Sockets
{
    public interface ISslStream : IDisposable
    {
        /// <summary>
        /// Blocks until the TLS handshake is done; throws a TimeoutException after the time-out.
        /// </summary>
        void AuthenticateAsClient();

        Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken);
        Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken);
    }
}
