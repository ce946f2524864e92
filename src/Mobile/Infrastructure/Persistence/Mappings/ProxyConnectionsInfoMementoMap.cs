/*
 * Class map for ProxyConnectionsInfoMemento; its body declares no property mappings.
 */
using Core.Mapper.Configuration;
using Mobile.Domain.Persistence;

namespace Mobile.Infrastructure.Persistence.Mappings
{
    internal class ProxyConnectionsInfoMementoMap : ClassMap<ProxyConnectionsInfoMemento>
    {
    }
}
