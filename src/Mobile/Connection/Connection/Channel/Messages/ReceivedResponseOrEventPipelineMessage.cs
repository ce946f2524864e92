namespace Mobile.Connection.Connection.Channel.Messages
{
    /// <summary>
    /// A decoded message: a response carries its request's CmdId, an event none.
    /// </summary>
    public class ReceivedResponseOrEventPipelineMessage : IInboundPipelineMessage
    {
        public ReceivedResponseOrEventPipelineMessage(string cmdId, object responseOrEvent)
        {
            CmdId = cmdId;
            ResponseOrEvent = responseOrEvent;
        }

        public string CmdId { get; }
        public object ResponseOrEvent { get; }
    }
}
