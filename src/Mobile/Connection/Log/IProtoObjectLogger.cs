namespace Mobile.Connection.Log
{
    public interface IProtoObjectLogger
    {
        /// <summary>
        /// The message's type and its values as text.
        /// </summary>
        string GetLogMessageFor(object protoObject);
    }
}
