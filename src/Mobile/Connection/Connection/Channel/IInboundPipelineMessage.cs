namespace Mobile.Connection.Connection.Channel
{
    /// <summary>
    /// What the inbound pipeline passes from the channel towards the communicators.
    /// </summary>
    public interface IInboundPipelineMessage
    {
    }
}
