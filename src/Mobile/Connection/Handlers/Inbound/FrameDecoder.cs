/*
 * Splits a received byte stream into frames, each preceded by a big-endian Int32 length that
 * counts only the frame body. Any partial frame is kept between calls. Every received buffer is
 * copied into the pending bytes and acknowledged outbound straight away. Each complete frame is
 * then passed on as its own message, and messages that are not received bytes pass through
 * untouched.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using Mobile.Connection.Connection.Channel;
using Mobile.Connection.Connection.Channel.Messages;
using Mobile.Connection.Connection.Pipelines;
using Mobile.Connection.Connection.Protocol;

namespace Mobile.Connection.Handlers.Inbound
{
    /// <summary>
    /// Gathers received bytes into whole frames. The received buffer is released as soon as its
    /// bytes are taken.
    /// </summary>
    public sealed class FrameDecoder : IInboundHandler
    {
        /// <summary>
        /// Holds the bytes not yet part of a complete frame. This state lasts across calls, so one
        /// decoder instance can serve only one byte stream.
        /// </summary>
        private readonly MemoryStream _pending = new();

        public void HandleInboundStream(IInboundHandlerContext context, IInboundPipelineMessage message)
        {
            if (message is not ReceivedBytesMessage receivedBytes)
            {
                context.SendInboundStream(message);
                return;
            }

            _pending.Write(receivedBytes.Buffer.Array, 0, receivedBytes.Buffer.Count);
            context.SendOutboundStream(new ReceivedBytesHandledMessage(receivedBytes));

            // GetBuffer returns the underlying array without copying; only the first Length bytes
            // of it are valid.
            var bytes = _pending.GetBuffer();
            var length = (int)_pending.Length;
            var offset = 0;

            while (length - offset >= ProtoFrames.LengthSize)
            {
                var frameLength = BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(offset));

                // Stops at a partial frame. For example, if only 6 bytes follow a prefix that
                // announces 8, the loop ends and those bytes wait for the next read.
                if (length - offset - ProtoFrames.LengthSize < frameLength)
                {
                    break;
                }

                // Copied out because _pending is rewritten below, which would change bytes still
                // referenced through a span.
                var frame = bytes.AsSpan(offset + ProtoFrames.LengthSize, frameLength).ToArray();
                offset += ProtoFrames.LengthSize + frameLength;
                // Passed on synchronously, so the later handlers finish with this frame before the
                // next one is cut.
                context.SendInboundStream(new ReceivedFrameMessage(frame));
            }

            // The leftover bytes are copied before SetLength(0) because they come from the same
            // buffer that is then rewritten. An exact fit leaves an empty rest.
            var rest = bytes.AsSpan(offset, length - offset).ToArray();
            _pending.SetLength(0);
            _pending.Write(rest);
        }
    }
}
