using Mobile.Connection.Connection.Channel;

namespace Mobile.Connection.Connection.Pipelines
{
    /// <summary>
    /// A handler's place in the pipeline: it passes messages on to the next handler, or back to the
    /// channel.
    /// </summary>
    public interface IPipelineHandlerContext
    {
        void SendInboundStream(IInboundPipelineMessage message);
        void SendOutboundStream(IOutboundPipelineMessage message);
    }
}
