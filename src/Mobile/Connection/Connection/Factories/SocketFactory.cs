using System.Net.Sockets;
using Core.Container;
using Mobile.Connection.Connection.Sockets;
using Mobile.Connection.Extensions;

namespace Mobile.Connection.Connection.Factories
{
    /// <summary>
    /// Connects over a dual-mode socket, so one socket kind reaches IPv4 and IPv6 end points.
    /// </summary>
    [Export(InstanceKind.Single, typeof(ISocketFactory))]
    public sealed class SocketFactory : ISocketFactory
    {
        private const int ConnectTimeoutInSeconds = 10;

        public ISocket CreateSocket(ConnectionEndPoint connectionEndPoint)
        {
            var socket = new MobileSocketWrapper(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp,
                ConnectTimeoutInSeconds);
            socket.InitSocket();
            socket.DisableIpv6Only();
            socket.Connect(connectionEndPoint.GetHostOrIp(), connectionEndPoint.Port);
            return socket;
        }
    }
}
