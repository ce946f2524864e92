/*
 * Tells the class mapper how to store and restore a ProxyEnvironmentMemento under two fixed
 * storage keys.
 */
using Core.Mapper.Configuration;
using Mobile.Domain.Persistence;

#nullable enable

namespace Mobile.Infrastructure.Persistence.Mappings
{
    internal class ProxyEnvironmentMementoMap : ClassMap<ProxyEnvironmentMemento>
    {
        public ProxyEnvironmentMementoMap()
        {
            // The null-forgiving operator only silences nullable warnings. A null stored value is
            // still assigned as is.
            Map("EnvironmentName",
                x => x.EnvironmentName,
                (t, value) => t.EnvironmentName = value!
                );
            Map("EnvironmentType",
                x => x.EnvironmentType,
                (t, value) => t.EnvironmentType = value!
                );
        }
    }
}
