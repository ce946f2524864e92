/*
 * Listens to a handler's MessageReceived event and raises only messages of type T again through
 * Received.
 */
using System;
using Core.Tools.Extensions;
using Mobile.Connection.Connection.Channel;

namespace Mobile.Connection.Handlers.Inbound
{
    public class FinalInboundStreamMessageSubscription<T> : IMessageSubscription<T>
    {
        public FinalInboundStreamMessageSubscription(INotifyMessageReceived finalInboundHandler)
        {
            finalInboundHandler.MessageReceived += OnMessageReceived;
        }

        private void OnMessageReceived(IInboundPipelineMessage pipelineMessage)
        {
            // The type pattern also rejects null, so only non-null messages assignable to T are
            // raised.
            if (pipelineMessage is T result)
            {
                Received.Raise(result);
            }
        }

        public event Action<T> Received;
    }
}
