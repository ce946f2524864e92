namespace Mobile.Connection.Connection.Channel
{
    /// <summary>
    /// What the pipeline hands back to the channel: bytes to send, or received bytes it is done with.
    /// </summary>
    public interface IOutboundPipelineMessage
    {
    }
}
