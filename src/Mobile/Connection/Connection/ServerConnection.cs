/*
 * Manages one server connection. ConnectAsync builds an authenticated TLS stream off the calling
 * thread, attaches a new inbound pipeline to it and starts the channel. Send encodes a message
 * into a pooled buffer and queues it on the channel without waiting. IsConnected follows the
 * channel field, which is set only once the stream is up and cleared when the channel reports that
 * it has closed, at which point Closed is raised. The two decoders are created anew on each
 * connect, while the log, dispatch and final handlers are the injected instances and are reused by
 * a later ConnectAsync.
 */
using System;
using System.Threading.Tasks;
using Core.Tools.Application.Instrumentation.Log;
using Mobile.Connection.Connection.Channel;
using Mobile.Connection.Connection.Channel.Messages;
using Mobile.Connection.Connection.Factories;
using Mobile.Connection.Connection.Protocol;
using Mobile.Connection.Connection.Services;
using Mobile.Connection.Extensions;
using Mobile.Connection.Handlers.Inbound;

namespace Mobile.Connection.Connection
{
    /// <summary>
    /// One TLS connection to a server with its inbound pipeline: frame decoder, message decoder, log
    /// handler, hand-over to the main thread and the final handler that subscribers listen on.
    /// </summary>
    public sealed class ServerConnection : IDisposable
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(ServerConnection));

        private readonly ConnectionEndPoint _endPoint;
        private readonly ISslStreamFactory _sslStreamFactory;
        private readonly ReceivedMessageLogHandler _receivedMessageLogHandler;
        private readonly DispatchToMainThreadHandler _dispatchToMainThreadHandler;
        /// <summary>
        /// Null before the first connect and again after the channel closes; IsConnected and Send
        /// read it.
        /// </summary>
        private SslChannel _channel;

        public ServerConnection(
            ConnectionEndPoint endPoint,
            ISslStreamFactory sslStreamFactory,
            ReceivedMessageLogHandler receivedMessageLogHandler,
            DispatchToMainThreadHandler dispatchToMainThreadHandler,
            IFinalInboundHandler finalInboundHandler)
        {
            _endPoint = endPoint;
            _sslStreamFactory = sslStreamFactory;
            _receivedMessageLogHandler = receivedMessageLogHandler;
            _dispatchToMainThreadHandler = dispatchToMainThreadHandler;
            FinalInboundHandler = finalInboundHandler;
        }

        public IFinalInboundHandler FinalInboundHandler { get; }

        public bool IsConnected => _channel != null;

        /// <summary>
        /// Raised off the main thread when an established connection ends.
        /// </summary>
        public event Action Closed;

        public async Task ConnectAsync()
        {
            _logger.Info("Connecting to {0}", _endPoint.FormatForLog());
            // Task.Run keeps the synchronous connect and handshake in Create off the caller's
            // thread. A failure propagates out of the await and leaves _channel as it was.
            var sslStream = await Task.Run(() => _sslStreamFactory.Create(_endPoint));
            // The order is required: bytes must be cut into frames before frames can be decoded
            // into messages.
            var channel = new SslChannel(sslStream, new Pipelines.IInboundHandler[]
            {
                new FrameDecoder(),
                new MessageDecoder(),
                _receivedMessageLogHandler,
                _dispatchToMainThreadHandler,
                FinalInboundHandler
            });
            // Subscribed before Start, so a close that happens while the channel starts is still
            // reported.
            channel.Closed += OnChannelClosed;
            // Assigned before Start, so if OnChannelClosed runs during Start it clears this
            // channel rather than having the field set afterwards.
            _channel = channel;
            channel.Start();
            _logger.Info("Connected to {0}", _endPoint.FormatForLog());
        }

        public void Send(object message, string clientMsgId)
        {
            var frame = ProtoFrames.Encode(message, clientMsgId);
            // Rent may give a larger array than asked for, so Count records the real frame length.
            var buffer = BufferPool.Rent(frame.Length);
            frame.CopyTo(buffer.Array, 0);
            buffer.Count = frame.Length;
            // The send task is discarded: Send returns at once, and the outcome of the send is not
            // observed here.
            _ = _channel.SendAsync(new SendBytesMessage(buffer));
        }

        public void Dispose()
        {
            // After the channel has closed the field is null, so this does nothing.
            _channel?.Dispose();
        }

        private void OnChannelClosed()
        {
            // Cleared first, so IsConnected is already false when Closed handlers run.
            _channel = null;
            _logger.Info("Disconnected from {0}", _endPoint.FormatForLog());
            Closed?.Invoke();
        }
    }
}
