/*
 * Start launches a background read loop. Each pass rents a pooled buffer, fills it from the
 * stream, and pushes it into the inbound pipeline as a ReceivedBytesMessage. Messages the handlers
 * emit come back through OnOutbound. Byte messages are written one at a time under a semaphore,
 * and other disposable messages are released. End of stream, a read or write failure, or Dispose
 * all lead to Close. Close cancels pending I/O, disposes the stream and raises Closed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core.Tools.Application.Instrumentation.Log;
using Mobile.Connection.Connection.Channel.Messages;
using Mobile.Connection.Connection.Pipelines;
using Mobile.Connection.Connection.Services;
using Mobile.Connection.Connection.Sockets;

namespace Mobile.Connection.Connection.Channel
{
    /// <summary>
    /// Reads the TLS stream into pooled buffers that go through the inbound pipeline, and writes the
    /// bytes sent to it one message at a time. Closed is raised once, when the stream ends or fails.
    /// </summary>
    public sealed class SslChannel : IDisposable
    {
        private const int ReadBufferSize = 16 * 1024;

        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(SslChannel));

        private readonly ISslStream _sslStream;
        private readonly InboundPipeline _pipeline;
        /// <summary>
        /// Only one write runs at a time, so the bytes of two messages never interleave on the
        /// stream.
        /// </summary>
        private readonly SemaphoreSlim _writeLock = new(1, 1);
        private readonly CancellationTokenSource _cancellation = new();
        /// <summary>
        /// 0 while open and 1 once Close has run; it is swapped atomically so Close acts only once
        /// across threads.
        /// </summary>
        private int _closed;

        public SslChannel(ISslStream sslStream, IReadOnlyList<IInboundHandler> inboundHandlers)
        {
            _sslStream = sslStream;
            // The pipeline sends handler output back to OnOutbound, which is how replies reach
            // SendAsync.
            _pipeline = new InboundPipeline(inboundHandlers, OnOutbound);
        }

        public event Action Closed;

        public void Start()
        {
            // The loop runs on the thread pool and its task is not kept, so the loop must handle
            // its own errors.
            Task.Run(ReadLoopAsync);
        }

        public async Task SendAsync(SendBytesMessage message)
        {
            // The message is disposed however the send ends, whether it wrote, failed or was
            // cancelled.
            using (message)
            {
                await _writeLock.WaitAsync();

                try
                {
                    // Only the first Count bytes of the array are written; for example, 300 bytes
                    // of a 16 KB array.
                    await _sslStream.WriteAsync(message.Buffer.Array, 0, message.Buffer.Count, _cancellation.Token);
                }
                catch (Exception ex)
                {
                    _logger.Info(ex, "Write failed");
                    // A write failure, including one caused by Close's cancellation, closes the
                    // whole channel. The exception is logged and not rethrown, so the task from
                    // SendAsync completes normally.
                    Close();
                }
                finally
                {
                    _writeLock.Release();
                }
            }
        }

        public void Dispose()
        {
            Close();
        }

        private async Task ReadLoopAsync()
        {
            try
            {
                while (true)
                {
                    // A new buffer is rented on each pass because the previous one now belongs to
                    // the message sent into the pipeline.
                    var buffer = BufferPool.Rent(ReadBufferSize);
                    // Reads up to the array's full length; Count records how many bytes arrived.
                    buffer.Count = await _sslStream.ReadAsync(buffer.Array, 0, buffer.Array.Length, _cancellation.Token);

                    // Zero bytes means the peer ended the stream. The unused buffer is released
                    // and the loop ends.
                    if (buffer.Count == 0)
                    {
                        buffer.Dispose();
                        break;
                    }

                    // The buffer is not disposed here because ownership passes to the message.
                    _pipeline.SendInboundStream(new ReceivedBytesMessage(buffer));
                }
            }
            catch (Exception ex)
            {
                // Cancellation means Close has already run, so the resulting exception is expected
                // and not logged.
                if (!_cancellation.IsCancellationRequested)
                {
                    _logger.Info(ex, "Read stopped");
                }
            }

            // Reached both at end of stream and after any error, so the channel always closes when
            // reading stops.
            Close();
        }

        private void OnOutbound(IOutboundPipelineMessage message)
        {
            switch (message)
            {
                case SendBytesMessage sendBytes:
                    // Not awaited: the send runs on its own and logs its own failures.
                    _ = SendAsync(sendBytes);
                    break;
                // Other outbound messages are not sent. A disposable one is released here, and
                // anything else is ignored.
                case IDisposable handled:
                    handled.Dispose();
                    break;
            }
        }

        private void Close()
        {
            // Exchange returns the previous value, so only the first caller sees 0 and continues.
            if (Interlocked.Exchange(ref _closed, 1) == 1)
            {
                return;
            }

            // Cancelling first ends pending ReadAsync and WriteAsync calls. The read loop then
            // sees the cancellation and skips logging.
            _cancellation.Cancel();
            _sslStream.Dispose();
            // Raised on whichever thread closed the channel: the read loop's pool thread, a
            // failing sender's thread, or the thread that called Dispose.
            Closed?.Invoke();
        }
    }
}
