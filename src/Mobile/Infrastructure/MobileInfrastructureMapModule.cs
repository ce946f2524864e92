/*
 * Registers with the mapper a factory for the class map of each of three partner mementoes, so
 * their properties can be read and written.
 */
using Core.Mapper.Configuration;
using Mobile.Infrastructure.Partner;

namespace Mobile.Infrastructure
{
    public class MobileInfrastructureMapModule : MapModule
    {
        public MobileInfrastructureMapModule()
        {
            Register<MiriNexIBParametersMemento>(() => new MiriNexIBParametersMementoMap());
            Register<ReferralParametersMemento>(() => new ReferralParametersMementoMap());
            Register<UtmParametersMemento>(() => new UtmParametersMementoMap());
        }
    }
}
