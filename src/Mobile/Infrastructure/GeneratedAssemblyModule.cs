/*
 * Registers the infrastructure services with the StrongInject container, each as one shared
 * instance. Each Register attribute names the implementation followed by every type it can be
 * requested as, so a class listed under several types, such as TrendbarRepository or
 * CIdLoginService, hands out the same object through all of them. For the classes shown with an
 * Export attribute, the registered service types repeat those in the Export.
 */
using StrongInject;

namespace Mobile.Infrastructure
{
    // This module can be resolved only as Core.Mapper.Configuration.MapModule.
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
    [Register(typeof(Trading.OrderRepository), Scope.SingleInstance, typeof(Domain.Trading.Orders.IOrderRepository), typeof(Domain.Account.ITradingAccountInfoRepository))]
    [Register(typeof(Account.SharingAccountsNotificationService), Scope.SingleInstance, typeof(Domain.Account.ISharingAccountsNotificationService))]
    [Register(typeof(Account.CurrentAccountAccessRevokeMonitor), Scope.SingleInstance, typeof(Domain.Account.ICurrentAccountAccessRevokeMonitor))]
    [Register(typeof(Account.SharingStatusDetectionService), Scope.SingleInstance, typeof(Domain.Account.ISharingStatusDetectionService))]
    [Register(typeof(Account.SharedAccountNotificationVisibilityCalculator), Scope.SingleInstance, typeof(Account.ISharedAccountNotificationVisibilityCalculator))]
    [Register(typeof(Account.BrokerIsSuspendedProvider), Scope.SingleInstance, typeof(Domain.Broker.IBrokerIsSuspendedProvider))]
    [Register(typeof(Notifications.PopupNotificationService), Scope.SingleInstance, typeof(ViewModels.Notifications.IMobileNotificationAggregator), typeof(ViewModels.Notifications.IPopupNotificationService))]
    [Register(typeof(Notifications.HangingPopupNotificationFactory), Scope.SingleInstance, typeof(Domain.PopupNotifications.IHangingPopupNotificationFactory))]
    [Register(typeof(News.MainNewsInfoProvider), Scope.SingleInstance, typeof(Domain.EconomicCalendar.IMainNewsInfoProvider))]
    [Register(typeof(News.EconomicCalendarRepository), Scope.SingleInstance, typeof(Domain.EconomicCalendar.Repositories.IEconomicCalendarRepository))]
    [Register(typeof(Time.ServerDateTimeRepository), Scope.SingleInstance, typeof(Domain.Time.ITimeService), typeof(Domain.Time.IServerDateTimeRepository))]
    [Register(typeof(MobileReadyMonitorProvider), Scope.SingleInstance, typeof(Domain.Application.Ready.IReadyMonitorProvider))]
    [Register(typeof(Social.SponsorInfoRepository), Scope.SingleInstance, typeof(Domain.Social.ISponsorInfoRepository))]
    [Register(typeof(Partner.UtmParametersStorage), Scope.SingleInstance, typeof(ViewModels.Services.Advertising.IUtmParametersStorage))]
    [Register(typeof(Partner.MiriNexDeepLinkIBParametersDetector), Scope.SingleInstance, typeof(Partner.IMiriNexDeepLinkIBParametersDetector))]
    [Register(typeof(Partner.ReferralInstallParametersListener), Scope.SingleInstance, typeof(Conversion.IBranchParametersListener), typeof(Conversion.IFirebaseDynamicLinkParametersListener))]
    [Register(typeof(WebView.WebViewMessageRouteParser), Scope.SingleInstance, typeof(WebView.IWebViewMessageTypeParser))]
    [Register(typeof(Trading.TradingCommandService), Scope.SingleInstance, typeof(Domain.Trading.ITradingCommandService))]
    public sealed class GeneratedAssemblyModule
    {
    }
}
