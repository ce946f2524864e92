/*
 * Last handler of the inbound pipeline. Every message that reaches it is raised through
 * MessageReceived, and typed subscriptions obtained from On<T> filter that event by message type.
 */
using System;
using System.Collections.Generic;
using Core.Container;
using Core.Tools.Extensions;
using Mobile.Connection.Connection.Channel;
using Mobile.Connection.Connection.Pipelines;

namespace Mobile.Connection.Handlers.Inbound
{
    /// <summary>
    /// Registered per dependency, so each resolution gets its own handler and its own subscription
    /// cache.
    /// </summary>
    [Export(InstanceKind.PerDependency, typeof(IFinalInboundHandler))]
    public sealed class FinalInboundHandler : IFinalInboundHandler, INotifyMessageReceived
    {
        private readonly Dictionary<Type, object> _serverResponsesMap = new Dictionary<Type, object>();

        public void HandleInboundStream(IInboundHandlerContext context, IInboundPipelineMessage message)
        {
            MessageReceived.Raise(message);
        }

        public IMessageSubscription<T> On<T>()
        {
            // One subscription per type is created and cached, so repeated On<T>() calls share it
            // and attach only one event handler for T.
            return (IMessageSubscription<T>)_serverResponsesMap.GetOrCreateItem(typeof(T),
                () => new FinalInboundStreamMessageSubscription<T>(this));
        }

        public event Action<IInboundPipelineMessage> MessageReceived;
    }
}
