namespace Mobile.Connection.Connection
{
    /// <summary>
    /// The platform's web proxy, passed on without the connection knowing its type.
    /// </summary>
    public interface IWebProxyWrapper
    {
        object WebProxy { get; }
    }
}
