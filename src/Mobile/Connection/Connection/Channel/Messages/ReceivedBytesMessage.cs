/*
 * Carries a buffer of received bytes inbound through the channel pipeline and owns it. Dispose
 * releases the buffer, and a finalizer reports any instance that was never disposed.
 */
using System;
using Core.Tools.Application.Instrumentation.Log;
using Mobile.Connection.Connection.Services;

namespace Mobile.Connection.Connection.Channel.Messages
{
    public class ReceivedBytesMessage : IInboundPipelineMessage, IDisposable
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(ReceivedBytesMessage));

        public ReceivedBytesMessage(IBuffer buffer)
        {
            Buffer = buffer;
        }

        public IBuffer Buffer
        {
            get;
        }

        ~ReceivedBytesMessage()
        {
            _logger.Error("You should always Dispose of " + nameof(ReceivedBytesMessage), log: false);
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizer calls arrive with disposing set to false and return early, so the buffer is
        /// released only by an explicit Dispose.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            Buffer.Dispose();
        }
    }
}
