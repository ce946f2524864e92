/*
 * Connection error whose message is the localized MobileStrings.ConnectionError text.
 */
using Mobile.Domain.Connection;
using Mobile.LocalizedStrings;

namespace Mobile.Connection.Connection
{
    public class ServerConnectionError : ConnectionError
    {
        public ServerConnectionError() : base(MobileStrings.ConnectionError)
        {
        }
    }
}
