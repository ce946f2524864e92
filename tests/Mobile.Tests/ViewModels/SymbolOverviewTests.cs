/*
 * Tests that the symbol overview main tab builds its twelve cards only once the chart repository
 * is ready, on the main thread, with the tab's symbol context and plugin id. The cards must be
 * kept across deactivation and reactivation, and disposed with the tab even if never built. The
 * first test uses the started app and holds back the symbols list to delay readiness. The second
 * builds the tab by hand on a SingleThreadDispatcher, with every factory yielding a recording Part
 * and a ChartRepositoryDouble whose readiness the test sets.
 */
using System.ComponentModel;
using Core.Protobuf.Server;
using Core.Tools.Threading;
using Core.Tools.Threading.Asserts;
using Core.Tools.Threading.Dispatcher;
using Mobile.AlgoModel.Chart;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.Context;
using Mobile.ViewModels.Apps.TradeApp.Orders;
using Mobile.ViewModels.Apps.TradeApp.Orders.CreateOrder.ParametersFactory;
using Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab;
using Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards;
using Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards.Autochartists;
using Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards.Details;
using Mobile.ViewModels.Base.TabToolbarItems;
using Mobile.ViewModels.Controls.ActionButton;
using Mobile.ViewModels.Symbols.Info;
using Xunit;

namespace Mobile.Tests.ViewModels;

public class SymbolOverviewTests
{
    [Fact]
    public async Task TheMainTabBuildsItsCardsForItsSymbolOnceTheChartRepositoryIsReady()
    {
        using var run = new AppRun();
        // Holding back the symbols list is expected to keep the cards unbuilt until it is
        // released.
        run.Server.HoldBack<ProtoSymbolsListReq>();
        await run.App.Start();
        var context = new SymbolContext(null);
        // The factory takes the symbol context and plugin id 7, which is later checked on the
        // plugins card.
        var tab = await run.OnUI(() => run.Get<Func<ISymbolContext, long?, SymbolOverviewMainTabViewModel>>()(context, 7));

        await run.OnUI(tab.OnActivated);
        await tab.Initialization;
        // An empty main-thread call lets any work that activation queued there run before the
        // cards are checked.
        await run.OnMain(() => { });
        Assert.All(Cards(tab), Assert.Null);

        run.Server.Release<ProtoSymbolsListReq>();
        // The plugins card is last in Cards, so waiting on it waits for the whole set.
        await run.WaitUntil(() => tab.SymbolOverviewPluginsCardViewModel != null);
        var cards = Cards(tab);
        // Skip(1) leaves out the chart card, which is checked separately below for both its
        // contexts.
        Assert.All(cards.Skip(1).Cast<ISymbolOverviewCardViewModel>(), card => Assert.Same(context, card.SymbolContext));
        Assert.Same(context, tab.SymbolOverviewChartCardViewModel.SymbolContext);
        Assert.Same(run.Get<IChartRepository>().LocalChartContext, tab.SymbolOverviewChartCardViewModel.ChartJsonContext);
        Assert.Equal(7, tab.SymbolOverviewPluginsCardViewModel.PluginId);

        await run.OnUI(tab.OnDeactivated);
        await run.OnUI(tab.OnActivated);
        // After deactivating and reactivating, the same instances must be in place, so the cards
        // are not rebuilt.
        await run.OnMain(() => { });
        Assert.Equal(cards, Cards(tab));
    }

    [Fact]
    public async Task CardsAreBuiltOnTheMainThreadAndDisposedWithTheTabEvenIfNeverBuilt()
    {
        // A dedicated main dispatcher lets each Part record ThreadKind.Main when it is built
        // there.
        using var main = new SingleThreadDispatcher(ThreadKind.Main);
        main.Start();
        var chartRepository = new ChartRepositoryDouble();
        var parts = new Parts();
        // Every factory, whether a delegate or an interface, returns a new Part through parts, so
        // Built counts everything the tab creates.
        SymbolOverviewMainTabViewModel Create() => new(new SymbolContext(null), 3, main,
            (_, _) => parts.New(), _ => parts.New(), _ => parts.New(), _ => parts.New(), _ => parts.New(),
            _ => parts.New(), _ => parts.New(), parts, parts, parts, parts,
            context => new CreateMarketOrderParametersFromSymbolContextFactory(context), parts.New,
            _ => parts.New(), chartRepository, parts);

        // A tab disposed without being activated has built only two parts, and both must be
        // disposed.
        Create().Dispose();
        Assert.Equal(2, parts.Built.Count);
        Assert.All(parts.Built, part => Assert.True(part.IsDisposed));

        parts.Built.Clear();
        var tab = Create();
        tab.OnActivated();
        // Readiness is set on the main dispatcher, the thread the double is bound to.
        await main.ExecuteAsync(chartRepository.SetReady);
        // Polls up to 100 times at 20 ms, about two seconds, for the plugins card.
        for (var attempt = 0; attempt < 100 && tab.SymbolOverviewPluginsCardViewModel == null; attempt++)
        {
            await Task.Delay(20);
        }

        Assert.All(Cards(tab).Cast<Part>(), card => Assert.Equal(ThreadKind.Main, card.Thread));
        tab.Dispose();
        // The 14 parts are the twelve cards plus the two built with the tab, and all are disposed
        // with it.
        Assert.Equal(14, parts.Built.Count);
        Assert.All(parts.Built, part => Assert.True(part.IsDisposed));
    }

    /// <summary>
    /// Lists the twelve card properties in a fixed order, chart first and plugins last, which the
    /// first test's Skip(1) and wait rely on.
    /// </summary>
    private static object[] Cards(SymbolOverviewMainTabViewModelBase tab) =>
    [
        tab.SymbolOverviewChartCardViewModel, tab.SymbolOverviewSentimentsCardViewModel, tab.SymbolOverviewMarketDepthCardViewModel,
        tab.SymbolOverviewNewsCardViewModel, tab.SymbolOverviewAutochartistsCardViewModel, tab.SymbolOverviewDetailsCardViewModel,
        tab.SymbolOverviewTradeStatisticsCardViewModel, tab.SymbolOverviewMarketHoursCardViewModel, tab.SymbolOverviewLeverageCardViewModel,
        tab.SymbolOverviewPriceAlertCardViewModel, tab.SymbolOverviewSymbolDescriptionCardViewModel, tab.SymbolOverviewPluginsCardViewModel
    ];

    /// <summary>
    /// Chart repository double that is not made ready until SetReady runs, and that offers a fresh
    /// chart context.
    /// </summary>
    private sealed class ChartRepositoryDouble() : ReadyStatusProviderBase(ThreadKind.Main), IChartRepository
    {
        public IChartJsonContext LocalChartContext { get; } = new ChartJsonContext();

        public void SetReady() => IsReady = true;
    }

    /// <summary>
    /// Every card, the toolbar provider and the action button, noting the thread it was built on.
    /// </summary>
    private sealed class Part : ISymbolOverviewChartCardViewModel, ISymbolOverviewSentimentsCardViewModel,
        ISymbolOverviewMarketDepthCardViewModel, ISymbolOverviewNewsCardViewModel, ISymbolOverviewAutochartistsCardViewModel,
        ISymbolOverviewDetailsCardViewModel, ISymbolOverviewTradeStatisticsCardViewModel, ISymbolOverviewMarketHoursCardViewModel,
        ISymbolOverviewLeverageCardViewModel, ISymbolOverviewPriceAlertCardViewModel, ISymbolOverviewSymbolDescriptionCardViewModel,
        ISymbolOverviewPluginsCardViewModel, IActionButtonViewModel, ISymbolOverviewTabViewModelToolbarItemsProvider
    {
        /// <summary>
        /// The value is captured in the initializer, so it is the thread the part was constructed
        /// on.
        /// </summary>
        public ThreadKind? Thread { get; } = ThreadAssert.CurrentThreadKind;
        public bool IsDisposed { get; private set; }
        public IChartJsonContext ChartJsonContext => null;
        public ISymbolContext SymbolContext => null;
        public long? PluginId => null;
        public IReadOnlyCollection<IToolbarItemViewModel> TabToolbarItemViewModelCollection => [];

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Dispose only sets the flag that the tests inspect.
        /// </summary>
        public void Dispose() => IsDisposed = true;
    }

    /// <summary>
    /// One object serves as every interface factory the tab takes, with each Create returning New,
    /// so all parts land in Built.
    /// </summary>
    private sealed class Parts : ISymbolOverviewTradeStatisticsCardViewModelFactory, ISymbolOverviewMarketHoursCardViewModelFactory,
        ISymbolOverviewLeverageCardViewModelFactory, ISymbolOverviewPluginsCardViewModelFactory, ICreateOrderActionButtonViewModelFactory
    {
        public List<Part> Built { get; } = [];

        public Part New()
        {
            var part = new Part();
            // New can run on the dispatcher thread while the test thread also builds parts, so
            // adding is locked.
            lock (Built)
            {
                Built.Add(part);
            }

            return part;
        }

        ISymbolOverviewTradeStatisticsCardViewModel ISymbolOverviewTradeStatisticsCardViewModelFactory.Create(ISymbolContext symbolContext) => New();
        ISymbolOverviewMarketHoursCardViewModel ISymbolOverviewMarketHoursCardViewModelFactory.Create(ISymbolContext symbolContext) => New();
        ISymbolOverviewLeverageCardViewModel ISymbolOverviewLeverageCardViewModelFactory.Create(ISymbolContext symbolContext) => New();
        ISymbolOverviewPluginsCardViewModel ISymbolOverviewPluginsCardViewModelFactory.Create(ISymbolContext symbolContext, long? pluginId) => New();
        IActionButtonViewModel ICreateOrderActionButtonViewModelFactory.Create(ICreateMarketOrderParametersFromSymbolContextFactory parametersFactory) => New();
    }
}
