using System;
using System.Linq;
using Core.Tools.Application.Instrumentation.Log;

namespace Mobile.Connection.Connection.Sockets
{
    /// <summary>
    /// Logs the failures of network operations by how much they matter.
    /// </summary>
    public static class NetworkErrorHandler
    {
        /// <summary>
        /// A failure only because the stream was disposed meanwhile (the connection was closed) is
        /// expected: it is logged as information and true is returned.
        /// </summary>
        public static bool TryHandleObjectDisposedException(AggregateException exception, string message, ILogger logger)
        {
            if (exception == null || !exception.Flatten().InnerExceptions.All(inner => inner is ObjectDisposedException))
            {
                return false;
            }

            logger.Info(message + ": the connection was closed meanwhile");
            return true;
        }

        public static void Handle(AggregateException exception, string message, ILogger logger)
        {
            foreach (var inner in exception.Flatten().InnerExceptions)
            {
                logger.Info(inner, message);
            }
        }
    }
}
