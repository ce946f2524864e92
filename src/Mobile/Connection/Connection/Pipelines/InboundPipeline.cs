/*
 * Runs an inbound message through a fixed list of handlers in order. Each handler decides whether
 * the message goes further by passing it on through its context. Anything a handler sends outbound
 * goes straight to the supplied callback.
 */
using System;
using System.Collections.Generic;
using Mobile.Connection.Connection.Channel;

namespace Mobile.Connection.Connection.Pipelines
{
    /// <summary>
    /// Passes each inbound message through the handlers in order; what they send outbound goes to
    /// the channel.
    /// </summary>
    public sealed class InboundPipeline
    {
        private readonly IReadOnlyList<IInboundHandler> _handlers;
        private readonly Action<IOutboundPipelineMessage> _outbound;

        public InboundPipeline(IReadOnlyList<IInboundHandler> handlers, Action<IOutboundPipelineMessage> outbound)
        {
            _handlers = handlers;
            _outbound = outbound;
        }

        public void SendInboundStream(IInboundPipelineMessage message)
        {
            Handle(0, message);
        }

        private void Handle(int index, IInboundPipelineMessage message)
        {
            // Past the last handler the message is simply dropped, and an empty list drops every
            // message.
            if (index < _handlers.Count)
            {
                // Each call gets a new context that remembers this handler's index, so when
                // handler i sends inbound, handler i + 1 is called synchronously, nested inside
                // handler i.
                _handlers[index].HandleInboundStream(new HandlerContext(this, index), message);
            }
        }

        private sealed class HandlerContext(InboundPipeline pipeline, int index) : IInboundHandlerContext
        {
            public void SendInboundStream(IInboundPipelineMessage message)
            {
                pipeline.Handle(index + 1, message);
            }

            public void SendOutboundStream(IOutboundPipelineMessage message)
            {
                pipeline._outbound(message);
            }
        }
    }
}
