using Mobile.Connection.Connection.Pipelines;

namespace Mobile.Connection.Handlers.Inbound
{
    /// <summary>
    /// The pipeline's end, on the main thread: it hands each message to the subscribers of its type.
    /// </summary>
    public interface IFinalInboundHandler : IInboundHandler
    {
        IMessageSubscription<T> On<T>();
    }
}
