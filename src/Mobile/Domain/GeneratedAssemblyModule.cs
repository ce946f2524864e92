/*
 * Registers the domain's services with the StrongInject container. Each Register attribute names
 * an implementation type, its lifetime and the interface it is resolved as. The class has no
 * members: MobileApplication's container pulls these registrations in through its RegisterModule
 * attribute for this type. Most services are SingleInstance, so one object is shared by every
 * consumer of the container.
 */
using StrongInject;

namespace Mobile.Domain
{
    // SingleInstance gives one object per container for every request of the interface. The two
    // market-depth registrations near the end are InstancePerDependency instead, so each consumer
    // gets its own object. For RefreshMarketDepthLoop that means its own symbol list and its own
    // 500 ms timer, which starts in its constructor. MobileDomainMapModule is registered as the
    // base MapModule type rather than as an interface.
    [Register(typeof(Async.PromiseFactory), Scope.SingleInstance, typeof(Async.IPromiseFactory))]
    [Register(typeof(Repositories.Collections.RepositoryItemsCollectionFactory), Scope.SingleInstance, typeof(Repositories.Collections.IRepositoryItemsCollectionFactory))]
    [Register(typeof(Repositories.Collections.Filtering.FilteredRepositoryItemsCollectionFactory), Scope.SingleInstance, typeof(Repositories.Collections.Filtering.IFilteredRepositoryItemsCollectionFactory))]
    [Register(typeof(Persistence.MobileDomainMapModule), Scope.SingleInstance, typeof(Core.Mapper.Configuration.MapModule))]
    [Register(typeof(Persistence.InviteAppNamePersistenceService), Scope.SingleInstance, typeof(Persistence.IInviteAppNamePersistenceService))]
    [Register(typeof(Plugin.PluginsPersistenceService), Scope.SingleInstance, typeof(Plugin.IPluginsPersistenceService))]
    [Register(typeof(Application.Configuration.BuildConfiguration), Scope.SingleInstance, typeof(Application.Configuration.IBuildConfiguration))]
    [Register(typeof(CId.Authentication.OAuthTokenStorage), Scope.SingleInstance, typeof(CId.Authentication.IOAuthTokenStorage))]
    [Register(typeof(Plugin.PluginLoader), Scope.SingleInstance, typeof(Plugin.IPluginLoader))]
    [Register(typeof(Plugin.PluginTranslator), Scope.SingleInstance, typeof(Plugin.IPluginTranslator))]
    [Register(typeof(Plugin.PluginRepository), Scope.SingleInstance, typeof(Plugin.IPluginRepository))]
    [Register(typeof(Plugin.PluginMetaDataParser), Scope.SingleInstance, typeof(Plugin.IPluginMetaDataParser))]
    [Register(typeof(Localization.LinkLocalizationService), Scope.SingleInstance, typeof(Localization.ILinkLocalizationService))]
    [Register(typeof(ChartFrames.IsChartFramePeriodChangedToHeikinAshiService), Scope.SingleInstance, typeof(ChartFrames.IIsChartFramePeriodChangedToHeikinAshiService))]
    [Register(typeof(Chart.FavoriteChartFramePeriodPersistenceService), Scope.SingleInstance, typeof(Chart.IFavoriteChartFramePeriodPersistenceService))]
    [Register(typeof(Chart.Settings.ChartSettingsMediator), Scope.SingleInstance, typeof(Chart.Settings.IChartSettingsMediator))]
    [Register(typeof(Repositories.Collections.Joint.JointRepositoryItemsCollectionFactory), Scope.SingleInstance, typeof(Repositories.Collections.Joint.IJointRepositoryItemsCollectionFactory))]
    [Register(typeof(Repositories.Collections.Sorting.ViewModelCollectionFactory), Scope.SingleInstance, typeof(Repositories.Collections.Sorting.IViewModelCollectionFactory))]
    [Register(typeof(Symbols.Quotes.SpotQuoteSubscriptionPromiseManager), Scope.SingleInstance, typeof(Symbols.Quotes.ISpotQuoteSubscriptionPromiseManager))]
    [Register(typeof(Symbols.MarketDepth.RefreshMarketDepthLoop), Scope.InstancePerDependency, typeof(Symbols.MarketDepth.IRefreshMarketDepthLoop))]
    [Register(typeof(Symbols.MarketDepth.Cached.MarkedDepthScheduledRefreshService), Scope.InstancePerDependency, typeof(Symbols.MarketDepth.Cached.IMarkedDepthScheduledRefreshService))]
    [Register(typeof(AlgoModel.Chart.ChartRepository), Scope.SingleInstance, typeof(AlgoModel.Chart.IChartRepository))]
    public sealed class GeneratedAssemblyModule
    {
    }
}
