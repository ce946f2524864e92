namespace Mobile.Connection.Connection
{
    /// <summary>
    /// Where a server is reached: by host name when one is given, else by IP address.
    /// </summary>
    public class ConnectionEndPoint
    {
        public ConnectionEndPoint(string host, string ipAddressToConnect, int port)
        {
            Host = host;
            IPAddressToConnect = ipAddressToConnect;
            Port = port;
        }

        public string Host { get; }
        public string IPAddressToConnect { get; }
        public int Port { get; }
    }
}
