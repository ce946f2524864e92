/*
 * Passes every card factory, the button factories and the chart repository straight to
 * SymbolOverviewMainTabViewModelBase. It keeps only the dispatcher and the chart repository for
 * itself. The Initialization task and CreateCards both belong to the base class, and this class
 * only chooses between them on each activation. The constructor stores two references and does
 * nothing else, so no card is built before the first OnActivated.
 */
using Mobile.AlgoModel.Chart;
using Mobile.Domain.Context;
using Mobile.ViewModels.Apps.TradeApp.Orders;
using Mobile.ViewModels.Apps.TradeApp.Orders.CreateOrder.ParametersFactory;
using Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards;
using Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards.Autochartists;
using Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards.Details;
using Mobile.ViewModels.Base.TabToolbarItems;
using Mobile.ViewModels.Symbols.Info;
using Core.Tools.Threading.Dispatcher;

namespace Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab;

/// <summary>
/// The app's symbol overview main tab: the first activation starts building the cards, once the
/// chart repository is ready; a later one builds on the main thread whatever card is still
/// missing. The cards stay while the tab is hidden.
/// </summary>
[Export(InstanceKind.PerDependency, typeof(SymbolOverviewMainTabViewModel))]
public sealed class SymbolOverviewMainTabViewModel : SymbolOverviewMainTabViewModelBase
{
    /// <summary>
    /// This is the same dispatcher the base class receives. It is kept here to queue CreateCards on
    /// later activations.
    /// </summary>
    private readonly IMainThreadDispatcher _mainThreadDispatcher;
    /// <summary>
    /// Checked on every activation after the first. CreateCards is queued again only while the
    /// repository reports ready.
    /// </summary>
    private readonly IChartRepository _chartRepository;

    public SymbolOverviewMainTabViewModel(
        ISymbolContext symbolContext,
        long? pluginId,
        IMainThreadDispatcher mainThreadDispatcher,
        Func<IChartJsonContext, ISymbolContext, ISymbolOverviewChartCardViewModel> symbolOverviewChartCardViewModelFactory,
        Func<ISymbolContext, ISymbolOverviewSentimentsCardViewModel> symbolOverviewSentimentsCardViewModelFactory,
        Func<ISymbolContext, ISymbolOverviewMarketDepthCardViewModel> symbolOverviewMarketDepthCardViewModelFactory,
        Func<ISymbolContext, ISymbolOverviewNewsCardViewModel> symbolOverviewNewsCardViewModelFactory,
        Func<ISymbolContext, ISymbolOverviewSymbolDescriptionCardViewModel> symbolOverviewSymbolDescriptionCardViewModelFactory,
        Func<ISymbolContext, ISymbolOverviewAutochartistsCardViewModel> symbolOverviewAutochartistsCardViewModelFactory,
        Func<ISymbolContext, ISymbolOverviewDetailsCardViewModel> symbolOverviewDetailsCardViewModelFactory,
        ISymbolOverviewTradeStatisticsCardViewModelFactory symbolOverviewTradeStatisticsCardViewModelFactory,
        ISymbolOverviewMarketHoursCardViewModelFactory symbolOverviewMarketHoursCardViewModelFactory,
        ISymbolOverviewLeverageCardViewModelFactory symbolOverviewLeverageCardViewModelFactory,
        ICreateOrderActionButtonViewModelFactory createOrderActionButtonViewModelFactory,
        Func<ISymbolContext, ICreateMarketOrderParametersFromSymbolContextFactory> createOrderParametersFactoryFactory,
        Func<ISymbolOverviewTabViewModelToolbarItemsProvider> toolbarItemsProviderFactory,
        Func<ISymbolContext, ISymbolOverviewPriceAlertCardViewModel> symbolOverviewPriceAlertCardViewModelFactory,
        IChartRepository chartRepository,
        ISymbolOverviewPluginsCardViewModelFactory symbolOverviewPluginsCardViewModelFactory)
        : base(symbolContext, pluginId, mainThreadDispatcher, symbolOverviewChartCardViewModelFactory,
            symbolOverviewSentimentsCardViewModelFactory, symbolOverviewMarketDepthCardViewModelFactory,
            symbolOverviewNewsCardViewModelFactory, symbolOverviewSymbolDescriptionCardViewModelFactory,
            symbolOverviewAutochartistsCardViewModelFactory, symbolOverviewDetailsCardViewModelFactory,
            symbolOverviewTradeStatisticsCardViewModelFactory, symbolOverviewMarketHoursCardViewModelFactory,
            symbolOverviewLeverageCardViewModelFactory, createOrderActionButtonViewModelFactory,
            createOrderParametersFactoryFactory, toolbarItemsProviderFactory, symbolOverviewPriceAlertCardViewModelFactory,
            chartRepository, symbolOverviewPluginsCardViewModelFactory)
    {
        _mainThreadDispatcher = mainThreadDispatcher;
        _chartRepository = chartRepository;
    }

    /// <summary>
    /// A Created status means the Initialization task was built but never started. Any other status
    /// means a previous activation started it, whether it is still running or has finished.
    /// </summary>
    public override void OnActivated()
    {
        if (Initialization.Status == TaskStatus.Created)
        {
            // Task.Start throws if the task is not in the Created state, so the status check must
            // stay in front of this call.
            Initialization.Start();
        }
        else if (_chartRepository.IsReady)
        {
            // CreateCards is queued on the main thread rather than run inline, and the result is
            // not awaited, so OnActivated returns before the cards exist. If the chart repository
            // is not ready, a later activation does nothing.
            _mainThreadDispatcher.ExecuteAsync(CreateCards);
        }
    }

    /// <summary>
    /// Does nothing, so deactivation neither stops the Initialization task nor removes any card
    /// built so far.
    /// </summary>
    public override void OnDeactivated()
    {
    }
}
