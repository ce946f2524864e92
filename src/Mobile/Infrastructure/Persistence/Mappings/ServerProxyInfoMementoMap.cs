/*
 * Tells the class mapper how to store and restore a ServerProxyInfoMemento: five scalar properties
 * under fixed keys, plus a nested collection of proxy environments.
 */
using Core.Mapper.Configuration;
using Mobile.Domain.Persistence;

namespace Mobile.Infrastructure.Persistence.Mappings
{
    internal class ServerProxyInfoMementoMap : ClassMap<ServerProxyInfoMemento>
    {
        public ServerProxyInfoMementoMap()
        {
            // The storage key "Server" differs from the property name ServerIpAddress. The key is
            // what existing stored data uses, so changing it would stop older entries from
            // restoring this value.
            Map("Server",
                x => x.ServerIpAddress,
                (t, value) => t.ServerIpAddress = value
                );

            Map("FriendlyName",
                x => x.FriendlyName,
                (t, value) => t.FriendlyName = value
                );

            Map("HostName",
                x => x.HostName,
                (t, value) => t.HostName = value
                );

            Map("ForceIp",
                x => x.ForceIp,
                (t, value) => t.ForceIp = value
                );

            Map("Priority",
                x => x.Priority,
                (t, value) => t.Priority = value
                );

            // MapAsCollection is used here instead of Map because this property holds several
            // elements rather than a single value.
            MapAsCollection("ProxyEnvironments",
                x => x.ProxyEnvironments,
                (t, value) => t.ProxyEnvironments = value
                );
        }
    }
}
