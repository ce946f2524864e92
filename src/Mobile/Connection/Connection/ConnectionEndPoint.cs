namespace Mobile.Connection.Connection
{
    /// <summary>
    /// Where a server is reached: by host name when one is given, else by IP address.
    /// </summary>
    public class ConnectionEndPoint
    {
        public ConnectionEndPoint(string host, string ipAddressToConnect, int port, string certificateThumbprint = null)
        {
            Host = host;
            IPAddressToConnect = ipAddressToConnect;
            Port = port;
            CertificateThumbprint = certificateThumbprint;
        }

        public string Host { get; }
        public string IPAddressToConnect { get; }
        public int Port { get; }

        /// <summary>
        /// The thumbprint of the server's certificate, which stands for its name when it is reached by IP address.
        /// </summary>
        public string CertificateThumbprint { get; }
    }
}
