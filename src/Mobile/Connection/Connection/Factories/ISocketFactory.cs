using Mobile.Connection.Connection.Sockets;

namespace Mobile.Connection.Connection.Factories
{
    public interface ISocketFactory
    {
        /// <summary>
        /// A socket connected to the end point.
        /// </summary>
        ISocket CreateSocket(ConnectionEndPoint connectionEndPoint);
    }
}
