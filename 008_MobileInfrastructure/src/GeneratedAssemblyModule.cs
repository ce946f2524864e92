using StrongInject;

namespace Mobile.Infrastructure
{
    [Register(typeof(MobileInfrastructureMapModule), Scope.SingleInstance, typeof(Core.Mapper.Configuration.MapModule))]
    [Register(typeof(Partner.MiriNexIBParametersStorage), Scope.SingleInstance, typeof(Domain.Partner.IMiriNexIBParametersStorage))]
    [Register(typeof(Partner.ThirdPartyIBParametersStorage), Scope.SingleInstance, typeof(Partner.IThirdPartyIBParametersStorage))]
    [Register(typeof(Connection.CIdCommunicator), Scope.SingleInstance, typeof(Domain.CId.Authentication.ICIdCommunicator), typeof(Connection.CIdCommunicator))]
    [Register(typeof(Connection.ServerCommunicator), Scope.SingleInstance, typeof(Domain.Connection.IServerCommunicator), typeof(Connection.ServerCommunicator))]
    [Register(typeof(Connection.CIdLoginService), Scope.SingleInstance, typeof(Domain.Connection.ICIdMainConnectionStatusProvider), typeof(Domain.User.ICIdLoggedInUserService), typeof(Connection.CIdLoginService))]
    [Register(typeof(Plugin.PluginIconRepository), Scope.SingleInstance, typeof(Domain.Plugin.IPluginIconRepository))]
    [Register(typeof(AgreementConfirmation.AgreementConfirmationRepository), Scope.SingleInstance, typeof(Domain.AgreementConfirmation.IAgreementConfirmationRepository))]
    [Register(typeof(Chart.TrendbarRepository), Scope.SingleInstance, typeof(Domain.Chart.IHangingTrendbarRequestsInfoProvider), typeof(Domain.TrendBars.ITrendbarRepository))]
    [Register(typeof(Account.AccountsFromAllBrokersRepository), Scope.SingleInstance, typeof(Domain.Repositories.Account.IAccountsFromAllBrokersRepository))]
    [Register(typeof(Account.CurrentTraderAccountProvider), Scope.SingleInstance, typeof(Domain.Account.ICurrentTraderAccountProvider))]
    [Register(typeof(Trading.OrderRepository), Scope.SingleInstance, typeof(Domain.Trading.Orders.IOrderRepository))]
    [Register(typeof(Trading.TradingCommandService), Scope.SingleInstance, typeof(Domain.Trading.ITradingCommandService))]
    public sealed class GeneratedAssemblyModule
    {
    }
}
