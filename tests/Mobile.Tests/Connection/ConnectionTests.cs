using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;
using Mobile.Connection.Connection;
using Mobile.Connection.Connection.Factories;
using Mobile.Connection.Connection.Sockets;
using Stubs;
using Xunit;

namespace Mobile.Tests.Connection;

public class ConnectionTests
{
    [Fact]
    public void TlsConnectionByIpAcceptsTheNameMismatchOfThePinnedCertificateOnly()
    {
        using var server = new StandInServer();
        var factory = new SslStreamFactory(new SocketFactory());
        var byIp = server.EndPoint(ServerKind.CId);

        using (factory.Create(byIp))
        {
        }

        var byWrongName = new ConnectionEndPoint("localhost", byIp.IPAddressToConnect, byIp.Port);
        var error = Assert.ThrowsAny<Exception>(() => factory.Create(byWrongName));
        // The authentication error may arrive wrapped, so the inner exception is checked when
        // there is one.
        Assert.IsAssignableFrom<AuthenticationException>(error.InnerException ?? error);

        // An endpoint with no host name is rejected the same way.
        var byIpWithoutThumbprint = new ConnectionEndPoint(null, byIp.IPAddressToConnect, byIp.Port);
        error = Assert.ThrowsAny<Exception>(() => factory.Create(byIpWithoutThumbprint));
        Assert.IsAssignableFrom<AuthenticationException>(error.InnerException ?? error);
    }

    [Fact]
    public void HandshakeThatGetsNoAnswerTimesOut()
    {
        // The listener is started but never accepts or reads, so the TCP connect succeeds while
        // the TLS handshake gets no reply.
        var silent = new TcpListener(IPAddress.Loopback, 0);
        silent.Start();
        var endPoint = new ConnectionEndPoint(null, "127.0.0.1", ((IPEndPoint)silent.LocalEndpoint).Port);

        try
        {
            using var stream = new MobileSslStream(endPoint, new SocketFactory(), 1, Timeout.Infinite, 1000);
            Assert.Throws<TimeoutException>(stream.AuthenticateAsClient);
        }
        finally
        {
            silent.Stop();
        }
    }

    [Fact]
    public void RefusedPortGivesASocketError()
    {
        // Binding port 0 lets the OS pick a free port. Stopping the listener right after leaves
        // that port closed, so connecting to it is refused.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        var port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();

        Assert.ThrowsAny<SocketException>(() => new SocketFactory().CreateSocket(new ConnectionEndPoint(null, "127.0.0.1", port)));
    }
}
