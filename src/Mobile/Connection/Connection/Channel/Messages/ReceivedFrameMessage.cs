namespace Mobile.Connection.Connection.Channel.Messages
{
    /// <summary>
    /// One whole frame's body: a serialized ProtoMessage.
    /// </summary>
    public class ReceivedFrameMessage : IInboundPipelineMessage
    {
        public ReceivedFrameMessage(byte[] frame)
        {
            Frame = frame;
        }

        public byte[] Frame { get; }
    }
}
