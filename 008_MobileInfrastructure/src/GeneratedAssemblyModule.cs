using StrongInject;

namespace Mobile.Infrastructure
{
    [Register(typeof(MobileInfrastructureMapModule), Scope.SingleInstance, typeof(Core.Mapper.Configuration.MapModule))]
    [Register(typeof(Partner.MiriNexIBParametersStorage), Scope.SingleInstance, typeof(Domain.Partner.IMiriNexIBParametersStorage))]
    [Register(typeof(Partner.ThirdPartyIBParametersStorage), Scope.SingleInstance, typeof(Partner.IThirdPartyIBParametersStorage))]
    public sealed class GeneratedAssemblyModule
    {
    }
}
