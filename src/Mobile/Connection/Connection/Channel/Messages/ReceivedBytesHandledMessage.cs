/*
 * Wraps a received-bytes message so it can travel outbound as a sign that those bytes were
 * handled. Disposing this wrapper disposes the wrapped message and, through it, that message's
 * buffer.
 */
using System;
using Core.Tools.Application.Instrumentation.Log;

namespace Mobile.Connection.Connection.Channel.Messages
{
    public class ReceivedBytesHandledMessage : IOutboundPipelineMessage, IDisposable
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(ReceivedBytesHandledMessage));

        private readonly ReceivedBytesMessage _handledMessage;

        public ReceivedBytesHandledMessage(ReceivedBytesMessage handledMessage)
        {
            _handledMessage = handledMessage;
        }

        ~ReceivedBytesHandledMessage()
        {
            _logger.Error("You should always Dispose of " + nameof(ReceivedBytesHandledMessage), log: false);
            // Runs only when Dispose was never called. Passing false skips the wrapped message,
            // which the finalizer thread may already have finalized.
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

            _handledMessage.Dispose();
        }
    }
}
