using System.Collections.Generic;
using Mobile.Connection.Connection.Channel;

namespace Mobile.Connection.Connection.Pipelines
{
    /// <summary>
    /// Turns each message of type T into the messages it gives; other messages pass unchanged.
    /// </summary>
    public abstract class InboundTransformer<T> : IInboundHandler where T : IInboundPipelineMessage
    {
        public void HandleInboundStream(IInboundHandlerContext context, IInboundPipelineMessage message)
        {
            if (message is not T typedMessage)
            {
                context.SendInboundStream(message);
                return;
            }

            foreach (var transformed in Transform(typedMessage))
            {
                context.SendInboundStream(transformed);
            }
        }

        protected abstract IEnumerable<IInboundPipelineMessage> Transform(T message);
    }
}
