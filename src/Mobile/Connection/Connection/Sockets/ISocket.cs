using System;

namespace Mobile.Connection.Connection.Sockets
{
    public interface ISocket : IDisposable
    {
        void InitSocket();
        void DisableIpv6Only();

        /// <summary>
        /// Blocks until connected; throws a SocketException, with TimedOut after the time-out.
        /// </summary>
        void Connect(string hostNameOrIpAddress, int port);

        INetworkStream ToNetworkStream(int readTimeout, int writeTimeout);
    }
}
