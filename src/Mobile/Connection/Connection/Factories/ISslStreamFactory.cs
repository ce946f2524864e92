using Mobile.Connection.Connection.Sockets;

namespace Mobile.Connection.Connection.Factories
{
    public interface ISslStreamFactory
    {
        /// <summary>
        /// A TLS stream to the end point, its handshake done.
        /// </summary>
        ISslStream Create(ConnectionEndPoint connectionEndPoint);
    }
}
