/*
 * Writes log lines for the stages of one connection attempt, each tagged with the end point fixed
 * at construction. Every stage logs at Info level except failures, which go to Warn together with
 * the exception.
 */
using System;
using Core.Tools.Application.Instrumentation.Log;

namespace Mobile.Connection.Connection.Sockets
{
    /// <summary>
    /// Logs the steps of one connection attempt with its end point.
    /// </summary>
    public sealed class SocketLogger
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(SocketLogger));

        private readonly string _endPoint;

        public SocketLogger(string hostNameOrIpAddress, int port)
        {
            // Example: host h and port 443 give "h:443". An IPv6 address is used as given, without
            // brackets.
            _endPoint = $"{hostNameOrIpAddress}:{port}";
        }

        public void BeginConnect()
        {
            _logger.Info("Connecting to {0}", _endPoint);
        }

        public void ConnectionEstablished()
        {
            _logger.Info("Connected to {0}", _endPoint);
        }

        public void Timeout(int timeoutInSeconds)
        {
            _logger.Info("Connecting to {0} timed out after {1} s", _endPoint, timeoutInSeconds);
        }

        public void Error(Exception exception)
        {
            _logger.Warn(exception, "Connecting to " + _endPoint + " failed");
        }
    }
}
