/*
 * Turns each frame message into a response-or-event message that carries the decoded body and the
 * client message id. When nothing is yielded, the frame goes no further down the pipeline.
 */
using System.Collections.Generic;
using Core.Tools.Application.Instrumentation.Log;
using Mobile.Connection.Connection.Channel;
using Mobile.Connection.Connection.Channel.Messages;
using Mobile.Connection.Connection.Pipelines;
using Mobile.Connection.Connection.Protocol;

namespace Mobile.Connection.Handlers.Inbound
{
    /// <summary>
    /// Reads the message in each frame; a payload type not known here is logged and dropped.
    /// </summary>
    public sealed class MessageDecoder : InboundTransformer<ReceivedFrameMessage>
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(MessageDecoder));

        protected override IEnumerable<IInboundPipelineMessage> Transform(ReceivedFrameMessage message)
        {
            // Decode gives the body, the client message id and the payload type number; the number
            // is used only in the log line below.
            var (body, clientMsgId, payloadType) = ProtoFrames.Decode(message.Frame);

            // A null body marks a payload type that could not be mapped to a class. Yielding
            // nothing drops just that frame.
            if (body == null)
            {
                _logger.Info("Skipped a message of unknown payload type {0}", payloadType);
                yield break;
            }

            yield return new ReceivedResponseOrEventPipelineMessage(clientMsgId, body);
        }
    }
}
