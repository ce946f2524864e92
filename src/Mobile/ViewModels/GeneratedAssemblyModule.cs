/*
 * Declares, for a StrongInject container, which class of the view model layer backs each interface
 * and how long its instances live. SingleInstance gives one shared object for the container's
 * lifetime, and InstancePerDependency builds a new one for every injection point or Func call.
 * Where one registration lists several service types, as DialogService does for IDialogService and
 * IDialogPostponeService, every type resolves to the same object. A postponement taken through one
 * interface therefore holds back dialogs shown through the other. A registration with no service
 * type, such as PendingOrderEntryPriceViewModel, exposes only the class itself.
 */
using Mobile.ViewModels.Chart;
using Mobile.ViewModels.Chart.Colors.Schemes;
using Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;
using Mobile.ViewModels.Chart.Drawings.DrawingModels.Text;
using Mobile.ViewModels.Chart.Panels.Drawings;
using Mobile.ViewModels.Chart.FullScreenChart.Alerts;
using Mobile.ViewModels.Chart.FullScreenChart.Sheet;
using Mobile.ViewModels.Chart.Settings.Period;
using Mobile.ViewModels.Chart.Symbol;
using Mobile.ViewModels.Chart.Trades.PendingOrders;
using Mobile.ViewModels.Chart.Trades.Positions.EntryPrice;
using Mobile.ViewModels.Chart.Trades.Positions.Protection;
using Mobile.ViewModels.Orders.Factories;
using Mobile.ViewModels.Chart.Warnings;
using Mobile.ViewModels.Controls.AddPlugin;
using Mobile.ViewModels.Controls.AddPlugin.BottomSheet;
using Mobile.ViewModels.Dialogs;
using Mobile.ViewModels.Apps.TradeApp.Orders;
using Mobile.ViewModels.Apps.TradeApp.Orders.CreateOrder.ParametersFactory;
using Mobile.ViewModels.Apps.TradeApp.SymbolOverview;
using Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab;
using Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards;
using Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards.Autochartists;
using Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards.Details;
using Mobile.ViewModels.Base.TabToolbarItems;
using Mobile.ViewModels.Symbols.Info;
using StrongInject;

namespace Mobile.ViewModels
{
    // The scopes mirror the Export attributes on the classes shown here: InstanceKind.Single
    // becomes SingleInstance, as for the command factories, NavigationService, DialogService,
    // RiskRewardRenderingModelFactory and OrderCommandFactory. NavigationService asks for Func
    // delegates of the four plugin bottom-sheet view models. Because those are
    // InstancePerDependency, each call of such a Func, and so each Push by type, builds a new
    // screen object. RiskRewardRenderingModelFactory depends on IFullRectangleCoordinatesFactory,
    // which is also a single instance. Several bottom-sheet view models are registered under their
    // class as well as their interface.
    [Register(typeof(MobileRelayCommandFactory), Scope.SingleInstance, typeof(IMobileRelayCommandFactory))]
    [Register(typeof(NavigationCommandFactory), Scope.SingleInstance, typeof(INavigationCommandFactory))]
    [Register(typeof(NavigationService), Scope.SingleInstance, typeof(INavigationService))]
    [Register(typeof(DialogService), Scope.SingleInstance, typeof(IDialogService), typeof(IDialogPostponeService))]
    [Register(typeof(PluginButtonsControlViewModel), Scope.InstancePerDependency, typeof(IPluginButtonsControlViewModel))]
    [Register(typeof(PluginElementsCollectionFactory), Scope.InstancePerDependency, typeof(IPluginElementsCollectionFactory))]
    [Register(typeof(PluginBottomSheetViewModel), Scope.InstancePerDependency, typeof(IPluginBottomSheetViewModel))]
    [Register(typeof(PluginSettingsBottomSheetViewModel), Scope.InstancePerDependency, typeof(IPluginSettingsBottomSheetViewModel), typeof(PluginSettingsBottomSheetViewModel))]
    [Register(typeof(PluginInfoBottomSheetViewModel), Scope.InstancePerDependency, typeof(IPluginInfoBottomSheetViewModel), typeof(PluginInfoBottomSheetViewModel))]
    [Register(typeof(PluginReorderBottomSheetViewModel), Scope.InstancePerDependency, typeof(IPluginReorderBottomSheetViewModel), typeof(PluginReorderBottomSheetViewModel))]
    [Register(typeof(ChartAlertMessageService), Scope.SingleInstance, typeof(IChartAlertMessageService), typeof(IChartAlertMessageProvider))]
    [Register(typeof(ChartFramePeriodSheetViewModelFactory), Scope.InstancePerDependency, typeof(IChartFramePeriodSheetViewModelFactory))]
    [Register(typeof(ChartFramePeriodItemComparer), Scope.InstancePerDependency, typeof(IChartFramePeriodItemComparer))]
    [Register(typeof(ChartFramePeriodFooterViewModelFactory), Scope.InstancePerDependency, typeof(IChartFramePeriodFooterViewModelFactory))]
    [Register(typeof(FavoriteChartFramePeriodViewModelFactory), Scope.InstancePerDependency, typeof(IFavoriteChartFramePeriodViewModelFactory))]
    [Register(typeof(PeriodSelectorTabbedViewModel), Scope.InstancePerDependency, typeof(IPeriodSelectorTabbedViewModel))]
    [Register(typeof(ChartSymbolProvider), Scope.InstancePerDependency, typeof(IChartSymbolProvider))]
    [Register(typeof(ChartSymbolWrapper), Scope.SingleInstance, typeof(IChartSymbolWrapper))]
    [Register(typeof(ChartContext), Scope.SingleInstance, typeof(IChartContext), typeof(Mobile.AlgoModel.Chart.IThreadSafeChartContext))]
    [Register(typeof(MainThreadChartHangingRequestsWarningsViewModel), Scope.InstancePerDependency, typeof(IMainThreadChartHangingRequestsWarningsViewModel))]
    [Register(typeof(UIThreadChartHangingRequestsWarningsViewModel), Scope.SingleInstance, typeof(IUIThreadChartHangingRequestsWarningsViewModel))]
    [Register(typeof(LightThemeScheme2ChartColorProvider), Scope.SingleInstance, typeof(ILightThemeScheme2ChartColorProvider))]
    [Register(typeof(FullRectangleCoordinatesFactory), Scope.SingleInstance, typeof(IFullRectangleCoordinatesFactory))]
    [Register(typeof(RiskRewardRenderingModelFactory), Scope.SingleInstance, typeof(IRiskRewardRenderingModelFactory))]
    [Register(typeof(RiskRewardCreateRenderingModelService), Scope.SingleInstance, typeof(IRiskRewardCreateRenderingModelService))]
    [Register(typeof(RiskRewardGetStepsForValidSizeService), Scope.SingleInstance, typeof(IRiskRewardGetStepsForValidSizeService))]
    [Register(typeof(RiskRewardCoordinatesValidationService), Scope.SingleInstance, typeof(IRiskRewardCoordinatesValidationService))]
    [Register(typeof(GetRiskRewardCoordinatesService), Scope.SingleInstance, typeof(IGetRiskRewardCoordinatesService))]
    [Register(typeof(TextRenderingModelFactory), Scope.SingleInstance, typeof(ITextRenderingModelFactory))]
    [Register(typeof(LineParametersFactory), Scope.SingleInstance, typeof(ILineParametersFactory))]
    [Register(typeof(TextParametersFactory), Scope.SingleInstance, typeof(ITextParametersFactory))]
    [Register(typeof(OrderCommandFactory), Scope.SingleInstance, typeof(IOrderCommandFactory))]
    [Register(typeof(EntryPriceValidatableValueSource), Scope.SingleInstance, typeof(IEntryPriceValidatableValueSource))]
    [Register(typeof(PendingOrderDetailsViewModel), Scope.InstancePerDependency, typeof(IPendingOrderDetailsViewModel))]
    [Register(typeof(PendingOrderEntryPriceViewModel), Scope.InstancePerDependency)]
    [Register(typeof(ProtectionAdditionDetector), Scope.SingleInstance, typeof(IProtectionAdditionDetector))]
    [Register(typeof(SymbolOverviewMainTabViewModel), Scope.InstancePerDependency)]
    [Register(typeof(SymbolOverviewChartCardViewModel), Scope.InstancePerDependency, typeof(ISymbolOverviewChartCardViewModel))]
    [Register(typeof(SymbolOverviewSentimentsCardViewModel), Scope.InstancePerDependency, typeof(ISymbolOverviewSentimentsCardViewModel))]
    [Register(typeof(SymbolOverviewMarketDepthCardViewModel), Scope.InstancePerDependency, typeof(ISymbolOverviewMarketDepthCardViewModel))]
    [Register(typeof(SymbolOverviewNewsCardViewModel), Scope.InstancePerDependency, typeof(ISymbolOverviewNewsCardViewModel))]
    [Register(typeof(SymbolOverviewSymbolDescriptionCardViewModel), Scope.InstancePerDependency, typeof(ISymbolOverviewSymbolDescriptionCardViewModel))]
    [Register(typeof(SymbolOverviewAutochartistsCardViewModel), Scope.InstancePerDependency, typeof(ISymbolOverviewAutochartistsCardViewModel))]
    [Register(typeof(SymbolOverviewDetailsCardViewModel), Scope.InstancePerDependency, typeof(ISymbolOverviewDetailsCardViewModel))]
    [Register(typeof(SymbolOverviewPriceAlertCardViewModel), Scope.InstancePerDependency, typeof(ISymbolOverviewPriceAlertCardViewModel))]
    [Register(typeof(SymbolOverviewTradeStatisticsCardViewModelFactory), Scope.SingleInstance, typeof(ISymbolOverviewTradeStatisticsCardViewModelFactory))]
    [Register(typeof(SymbolOverviewMarketHoursCardViewModelFactory), Scope.SingleInstance, typeof(ISymbolOverviewMarketHoursCardViewModelFactory))]
    [Register(typeof(SymbolOverviewLeverageCardViewModelFactory), Scope.SingleInstance, typeof(ISymbolOverviewLeverageCardViewModelFactory))]
    [Register(typeof(SymbolOverviewPluginsCardViewModelFactory), Scope.SingleInstance, typeof(ISymbolOverviewPluginsCardViewModelFactory))]
    [Register(typeof(CreateOrderActionButtonViewModelFactory), Scope.SingleInstance, typeof(ICreateOrderActionButtonViewModelFactory))]
    [Register(typeof(CreateMarketOrderParametersFromSymbolContextFactory), Scope.InstancePerDependency, typeof(ICreateMarketOrderParametersFromSymbolContextFactory))]
    [Register(typeof(SymbolOverviewTabViewModelToolbarItemsProvider), Scope.InstancePerDependency, typeof(ISymbolOverviewTabViewModelToolbarItemsProvider))]
    public sealed class GeneratedAssemblyModule
    {
    }
}
