/*
 * Opens a client TLS stream to an end point and runs the client handshake before handing the
 * stream out. Callers therefore only ever receive a stream that has finished authenticating. The
 * factory is registered as one shared instance.
 */
using System.Threading;
using Core.Container;
using Mobile.Connection.Connection.Sockets;

namespace Mobile.Connection.Connection.Factories
{
    [Export(InstanceKind.Single, typeof(ISslStreamFactory))]
    public sealed class SslStreamFactory : ISslStreamFactory
    {
        private const int AuthenticateTimeoutInSeconds = 10;
        private const int WriteTimeoutInMilliseconds = 30000;

        private readonly ISocketFactory _socketFactory;

        public SslStreamFactory(ISocketFactory socketFactory)
        {
            _socketFactory = socketFactory;
        }

        public ISslStream Create(ConnectionEndPoint connectionEndPoint)
        {
            // Authentication gets 10 seconds and writes get 30000 ms. The middle timeout argument
            // is passed as Timeout.Infinite.
            var sslStream = new MobileSslStream(connectionEndPoint, _socketFactory, AuthenticateTimeoutInSeconds,
                Timeout.Infinite, WriteTimeoutInMilliseconds);

            try
            {
                sslStream.AuthenticateAsClient();
                return sslStream;
            }
            catch
            {
                // A stream that fails authentication is disposed before the exception is rethrown,
                // since the caller never receives it.
                sslStream.Dispose();
                throw;
            }
        }
    }
}
