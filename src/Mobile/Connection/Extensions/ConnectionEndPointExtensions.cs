/*
 * Formats a ConnectionEndPoint, using its host name when Host has characters and
 * IPAddressToConnect otherwise.
 */
using Core.Tools.Extensions;
using Mobile.Connection.Connection;

namespace Mobile.Connection.Extensions
{
    public static class ConnectionEndPointExtensions
    {
        public static string FormatForLog(this ConnectionEndPoint endPoint)
        {
            return endPoint.Host.HasChars()
                       ? $"[{endPoint.Host}:{endPoint.Port}]"
                       : $"[{endPoint.IPAddressToConnect}:{endPoint.Port}]";
        }

        public static string GetHostOrIp(this ConnectionEndPoint endPoint)
        {
            return endPoint.Host.HasChars()
                       ? endPoint.Host
                       : endPoint.IPAddressToConnect;
        }

        public static string GetHttpsConnectionUrl(this ConnectionEndPoint endPoint)
        {
            string hostOrIp = endPoint.GetHostOrIp();
            if (hostOrIp.Contains(":"))
                hostOrIp = "[" + hostOrIp + "]";
            return $"https://{hostOrIp}:{endPoint.Port}/";
        }
    }
}
