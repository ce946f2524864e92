/*
 * Wraps a System.Net.Sockets.Socket so that connecting has a hard timeout and the socket can be
 * turned into a network stream. The constructor only records the socket parameters. InitSocket
 * must run once before Connect, DisableIpv6Only or ToNetworkStream, because all three use the
 * socket it creates. Connect starts an asynchronous connect, waits up to the configured timeout,
 * and closes the socket if it is not connected by then. CloseSocket and the connect completion
 * callback share a lock and a closed flag, so EndConnect is never called after the socket has been
 * closed.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;
using Core.Tools.Extensions;

namespace Mobile.Connection.Connection.Sockets
{
    public class MobileSocketWrapper : ISocket
    {
        private readonly AddressFamily _addressFamily;
        private readonly int _connectTimeoutInSeconds;
        /// <summary>
        /// Guards _socketClosed between CloseSocket and the connect completion callback, which can
        /// run on another thread.
        /// </summary>
        private readonly object _lockObject = new object();

        private readonly ProtocolType _protocolType;
        private readonly SocketType _socketType;
        private Socket _socket;
        /// <summary>
        /// Set once by CloseSocket; once it is true, the connect callback skips EndConnect.
        /// </summary>
        private bool _socketClosed;

        public MobileSocketWrapper(AddressFamily addressFamily, SocketType socketType, ProtocolType protocolType,
                                   int connectTimeoutInSeconds)
        {
            _addressFamily = addressFamily;
            _socketType = socketType;
            _protocolType = protocolType;
            _connectTimeoutInSeconds = connectTimeoutInSeconds;
        }

        public INetworkStream ToNetworkStream(int readTimeout, int writeTimeout)
        {
            // The stream is built over the socket created by InitSocket, using the caller's read
            // and write timeouts in milliseconds.
            return new NetworkStreamWrapper(new NetworkStream(_socket.NotNull(), FileAccess.ReadWrite)
            {
                ReadTimeout = readTimeout,
                WriteTimeout = writeTimeout
            });
        }

        public void Connect(string hostNameOrIpAddress, int port)
        {
            var logger = new SocketLogger(hostNameOrIpAddress, port);
            logger.BeginConnect();
            var connectTask = ConnectAsync(_socket.NotNull(), hostNameOrIpAddress, port);
            HandleConnectWithTimeoutResult(connectTask, logger);
        }

        public void DisableIpv6Only()
        {
            // Setting IPv6Only to 0 lets an IPv6 socket also reach IPv4 addresses in their
            // IPv4-mapped IPv6 form.
            _socket.NotNull().SetSocketOption(SocketOptionLevel.IPv6, SocketOptionName.IPv6Only, 0);
        }

        public void InitSocket()
        {
            if (_socket != null)
            {
                // A second call throws instead of replacing the existing socket.
                throw new Exception($"Not expected {_socket} initialized twice");
            }

            _socket = new Socket(_addressFamily, _socketType, _protocolType);
        }

        private void HandleConnectWithTimeoutResult(Task connectTask, SocketLogger logger)
        {
            // For example, a 10-second timeout waits at most 10000 ms; WaitAny returns early if
            // the connect finishes or faults first.
            int connectTimeoutInMilliseconds = _connectTimeoutInSeconds * 1000;
            Task.WaitAny(new[] { connectTask }, connectTimeoutInMilliseconds);
            connectTask.HandleException().ContinueWith(result => { logger.Error(result.Exception); },
                                                       TaskContinuationOptions.OnlyOnFaulted);

            // Connected is the only success test, so a connect that faults before the timeout also
            // closes the socket and is reported as TimedOut.
            if (_socket.NotNull().Connected)
            {
                logger.ConnectionEstablished();
            }
            else
            {
                // Closing before throwing aborts a connect still in progress; its callback then
                // sees _socketClosed and skips EndConnect.
                CloseSocket();
                logger.Timeout(_connectTimeoutInSeconds);
                throw new SocketException((int)SocketError.TimedOut);
            }
        }

        private Task ConnectAsync(Socket socket, string host, int port)
        {
            return Task.Factory.FromAsync(
                (targetHost, targetPort, callback, state) =>
                {
                    var targetSocket = state as Socket;
                    // The socket arrives as the FromAsync state; a missing or already bound socket
                    // fails with InvalidArgument.
                    if (targetSocket == null || targetSocket.IsBound)
                    {
                        throw new SocketException((int)SocketError.InvalidArgument);
                    }

                    return targetSocket.BeginConnect(targetHost, targetPort, callback, state);
                }, asyncResult =>
                {
                    lock (_lockObject)
                    {
                        if (_socketClosed)
                        {
                            return;
                        }

                        (asyncResult.AsyncState as Socket)?.EndConnect(asyncResult);
                    }
                },
                host, port, socket);
        }

        private void CloseSocket()
        {
            lock (_lockObject)
            {
                if (_socketClosed)
                {
                    return;
                }

                _socketClosed = true;
            }

            _socket?.Dispose();
        }

        #region IDisposable implementation

        public void Dispose()
        {
            CloseSocket();
        }

        #endregion
    }
}
