/*
 * Carries a buffer of bytes to send outbound through the channel pipeline, optionally flagged as
 * handshake data. The message owns that buffer, so disposing the message releases it.
 */
using System;
using Core.Tools.Application.Instrumentation.Log;
using Mobile.Connection.Connection.Services;

namespace Mobile.Connection.Connection.Channel.Messages
{
    public class SendBytesMessage : IOutboundPipelineMessage, IDisposable
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(SendBytesMessage));

        public SendBytesMessage(IBuffer buffer, bool isHandshake = false)
        {
            Buffer = buffer;
            // Defaults to false, so ordinary sends need not pass the flag, and it cannot change
            // after construction.
            IsHandshake = isHandshake;
        }

        public IBuffer Buffer
        {
            get;
        }
        public bool IsHandshake
        {
            get;
        }

        ~SendBytesMessage()
        {
            // Logged as an error because the buffer was never released, since this path skips
            // disposing it.
            _logger.Error("You should always Dispose of " + nameof(SendBytesMessage), log: false);
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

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
