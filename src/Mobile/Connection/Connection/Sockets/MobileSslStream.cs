/*
 * Opens a TLS client stream over a socket from the socket factory and exposes asynchronous read
 * and write on it. The constructor creates the socket, its network stream and an SslStream that
 * leaves the network stream open. For that reason Dispose closes the SSL stream, the network
 * stream and the socket itself, in that order. AuthenticateAsClient must complete before any read
 * or write. It blocks up to the configured timeout and, if it runs over, cancels the handshake
 * through the shared cancellation source. A server certificate is accepted when it has no errors.
 * For an IP-only endpoint it is also accepted when only the name mismatches and the thumbprint
 * matches the expected one.
 */
using System;
using System.Diagnostics;
using System.Net.Security;
using System.Threading;
using System.Threading.Tasks;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Extensions;
using Mobile.Connection.Connection.Factories;
using Mobile.Connection.Extensions;

namespace Mobile.Connection.Connection.Sockets
{
    public sealed class MobileSslStream : ISslStream
    {
        private readonly int _authenticateTimeoutInMilliSeconds;
        private readonly CancellationToken _cancellationToken;
        /// <summary>
        /// Cancelled when the handshake times out and on Dispose; its token is passed to
        /// AuthenticateAsClientAsync.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly ConnectionEndPoint _connectionEndPoint;

        private readonly INetworkStream _networkStream;
        private readonly ISocket _socket;
        private readonly SslStream _sslStream;
        /// <summary>
        /// Measures the whole AuthenticateAsClient call; it is stopped on success or in the fault
        /// continuation, whichever logs the total.
        /// </summary>
        private readonly Stopwatch _stopwatch = new Stopwatch();
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(MobileSslStream));

        public MobileSslStream(ConnectionEndPoint connectionEndPoint, ISocketFactory socketFactory,
                               int authenticateTimeoutInSeconds, int readTimeout, int writeTimeout)
        {
            _connectionEndPoint = connectionEndPoint;
            _socket = socketFactory.CreateSocket(connectionEndPoint);
            _networkStream = _socket.ToNetworkStream(readTimeout, writeTimeout);
            // Passing true keeps the network stream open when the SSL stream is disposed, which is
            // why Dispose disposes _networkStream separately.
            _sslStream = new SslStream(_networkStream.GetStream(), true, ValidateServerCertificate)
            {
                ReadTimeout = readTimeout,
                WriteTimeout = writeTimeout
            };
            // Converted once to milliseconds for Task.Wait; for example, 15 seconds becomes 15000.
            _authenticateTimeoutInMilliSeconds = authenticateTimeoutInSeconds * 1000;

            _cancellationTokenSource = new CancellationTokenSource();
            _cancellationToken = _cancellationTokenSource.Token;
        }

        public Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            try
            {
                return _sslStream.ReadAsync(buffer, offset, count, cancellationToken);
            }
            catch (NullReferenceException e)
            {
                _logger.Info(e);
                throw new MobileSslStreamIgnorableException();
            }
        }

        public Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            return _sslStream.WriteAsync(buffer, offset, count, cancellationToken);
        }

        public void AuthenticateAsClient()
        {
            _logger.Info(nameof(AuthenticateAsClient));
            _stopwatch.Restart();
            // The target host is the host name when one is set and the IP address otherwise, and
            // the server certificate is checked against it; TLS 1.0, 1.1 and 1.2 are allowed.
            var sslClientAuthenticationOptions = new SslClientAuthenticationOptions
            {
                TargetHost = _connectionEndPoint.GetHostOrIp(),
                EnabledSslProtocols = System.Security.Authentication.SslProtocols.Tls |
                                      System.Security.Authentication.SslProtocols.Tls11 |
                                      System.Security.Authentication.SslProtocols.Tls12
            };
            Stopwatch localStopwatch = new Stopwatch();
            localStopwatch.Restart();
            var authenticateAsClientAsync = _sslStream.AuthenticateAsClientAsync(sslClientAuthenticationOptions, _cancellationToken);
            localStopwatch.Stop();
            _logger.Info($"_sslStream.AuthenticateAsClientAsync created. Elapsed milliseconds: {localStopwatch.ElapsedMilliseconds} ms");
            localStopwatch.Restart();
            // Wait returns false on timeout. If the handshake faults within the timeout, Wait
            // throws an AggregateException and this method exits before the timeout check.
            bool isAuthenticated = authenticateAsClientAsync.Wait(_authenticateTimeoutInMilliSeconds);
            localStopwatch.Stop();
            _logger.Info($"authenticateAsClientAsync.Wait created. Elapsed milliseconds: {localStopwatch.ElapsedMilliseconds} ms");
            // Runs only if the handshake task faults, even after the timeout has been reported, so
            // late failures are still logged. Whatever TryHandleObjectDisposedException does not
            // handle is logged as a warning with the timing and passed to
            // NetworkErrorHandler.Handle.
            authenticateAsClientAsync.HandleException().ContinueWith(result =>
                                                                     {
                                                                         var aggregateException = result.Exception;
                                                                         _stopwatch.Stop();
                                                                         if (!NetworkErrorHandler
                                                                               .TryHandleObjectDisposedException(aggregateException,
                                                                                "AuthenticateAsClient error occurred",
                                                                                _logger))
                                                                         {
                                                                             _logger.Warn(aggregateException,
                                                                              $"AuthenticateAsClient error occured. Timeout elapsed: {(isAuthenticated ? "false" : $"{_authenticateTimeoutInMilliSeconds} sec elapsed")}. " +
                                                                              $"Total elapsed milliseconds until error: {_stopwatch.ElapsedMilliseconds} ms.");
                                                                             NetworkErrorHandler
                                                                                 .Handle(aggregateException,
                                                                                         "AuthenticateAsClient error occurred",
                                                                                         _logger);
                                                                         }
                                                                     },
                                                                     TaskContinuationOptions.OnlyOnFaulted);

            if (!isAuthenticated)
            {
                // Cancelling stops the pending handshake before the timeout is reported to the
                // caller.
                _cancellationTokenSource.Cancel();
                throw new TimeoutException(
                    $"AuthenticateAsClient failed. Timeout {_authenticateTimeoutInMilliSeconds} sec has expired");
            }

            _stopwatch.Stop();
            _logger.Info($"AuthenticateAsClient finished. Total elapsed milliseconds: {_stopwatch.ElapsedMilliseconds} ms");
        }

        private bool ValidateServerCertificate(object sender,
                                               System.Security.Cryptography.X509Certificates.X509Certificate
                                                   certificate,
                                               System.Security.Cryptography.X509Certificates.X509Chain chain,
                                               SslPolicyErrors sslPolicyErrors)
        {
            _logger.Info(nameof(ValidateServerCertificate));
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }

            // Applies only when the endpoint has no host name, so the connection is by IP; a name
            // mismatch alone is then accepted if the certificate hash string equals
            // CertificateThumbprint, ignoring case.
            if (!_connectionEndPoint.Host.HasChars() &&
                sslPolicyErrors == SslPolicyErrors.RemoteCertificateNameMismatch &&
                string.Equals(certificate?.GetCertHashString(), _connectionEndPoint.CertificateThumbprint, StringComparison.OrdinalIgnoreCase))
            {
                _logger.Info(
                    "CTXM-11767 Skip SSL certificate name check for IP connection. The thumbprint " +
                    certificate.GetCertHashString() + " is the expected one.");
                return true;
            }

            _logger.Info(
                $"SSL errors: {sslPolicyErrors}. See https://msdn.microsoft.com/en-us/library/ms145055(v=vs.110).aspx for details");

            // Any other error combination, such as a name mismatch together with a chain error,
            // rejects the certificate and fails the handshake.
            return false;
        }

        #region IDisposable implementation

        public void Dispose()
        {
            // Cancelling first stops a handshake that is still running before the streams and
            // socket under it are disposed.
            _cancellationTokenSource.CancelAndDispose();
            _sslStream.Dispose();
            _networkStream.Dispose();
            _socket.Dispose();
        }

        #endregion
    }
}
