/*
 * Builds the view model for a symbol's overview tab. It holds one factory per card, and once the
 * chart repository reports ready it creates each card and publishes it through a property that
 * raises a change notification. The constructor stores the factories, creates the toolbar items
 * provider and the create-order action button, and wraps card creation in an unstarted
 * Initialization task that, when started, queues the work on the main thread. Dispose flags the
 * tab, so creation still waiting for the repository is skipped, and then disposes whichever cards
 * exist along with the provider and the button.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mobile.AlgoModel.Chart;
using Mobile.Domain.Context;
using Mobile.Domain.Extensions;
using Mobile.ViewModels.Base.TabToolbarItems;
using Mobile.ViewModels.Apps.TradeApp.Orders;
using Mobile.ViewModels.Apps.TradeApp.Orders.CreateOrder.ParametersFactory;
using Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards;
using Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards.Autochartists;
using Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards.Details;
using Mobile.ViewModels.Base.Tabs;
using Mobile.ViewModels.Controls.ActionButton;
using Mobile.ViewModels.Symbols.Info;
using Core.Tools.Cancellation;
using Core.Tools.Performance;
using Core.Tools.Threading.Dispatcher;
using Mobile.LocalizedStrings;

namespace Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab
{
    /// <summary>
    /// Derived classes supply the activation hooks and may override CreateCards. Every card
    /// property starts null and is filled at most once by CreateCards.
    /// </summary>
    public abstract class SymbolOverviewMainTabViewModelBase : TabViewModel, ISymbolOverviewMainTabViewModelBase
    {
        /// <summary>
        /// Awaited for readiness before any card is built, and it supplies the local chart context
        /// that goes to the chart card factory.
        /// </summary>
        private readonly IChartRepository _chartRepository;
        private readonly IMainThreadDispatcher _mainThreadDispatcher;
        /// <summary>
        /// May be null; it is handed unchanged to the plugins card factory and is not read anywhere
        /// else.
        /// </summary>
        private readonly long? _pluginId;
        /// <summary>
        /// Delegate factories such as this one are called with Invoke. The interface factories
        /// below are called with Create. All of them receive the same SymbolContext.
        /// </summary>
        private readonly Func<ISymbolContext, ISymbolOverviewAutochartistsCardViewModel> _symbolOverviewAutochartistsCardViewModelFactory;
        private readonly Func<IChartJsonContext, ISymbolContext, ISymbolOverviewChartCardViewModel> _symbolOverviewChartCardViewModelFactory;
        private readonly Func<ISymbolContext, ISymbolOverviewDetailsCardViewModel> _symbolOverviewDetailsCardViewModelFactory;
        private readonly ISymbolOverviewLeverageCardViewModelFactory _symbolOverviewLeverageCardViewModelFactory;
        private readonly Func<ISymbolContext, ISymbolOverviewMarketDepthCardViewModel> _symbolOverviewMarketDepthCardViewModelFactory;
        private readonly ISymbolOverviewMarketHoursCardViewModelFactory _symbolOverviewMarketHoursCardViewModelFactory;
        private readonly Func<ISymbolContext, ISymbolOverviewNewsCardViewModel> _symbolOverviewNewsCardViewModelFactory;
        private readonly ISymbolOverviewPluginsCardViewModelFactory _symbolOverviewPluginsCardViewModelFactory;
        private readonly Func<ISymbolContext, ISymbolOverviewPriceAlertCardViewModel> _symbolOverviewPriceAlertCardViewModelFactory;
        private readonly Func<ISymbolContext, ISymbolOverviewSentimentsCardViewModel> _symbolOverviewSentimentsCardViewModelFactory;
        private readonly Func<ISymbolContext, ISymbolOverviewSymbolDescriptionCardViewModel> _symbolOverviewSymbolDescriptionCardViewModelFactory;
        private readonly ISymbolOverviewTradeStatisticsCardViewModelFactory _symbolOverviewTradeStatisticsCardViewModelFactory;
        /// <summary>
        /// Created once in the constructor from the injected factory. This class owns it and
        /// disposes it in Dispose.
        /// </summary>
        private readonly ISymbolOverviewTabViewModelToolbarItemsProvider _tabToolbarItemsProvider;
        /// <summary>
        /// Protected so derived classes can use the same symbol that every card factory and the
        /// order-parameters factory receive.
        /// </summary>
        protected readonly ISymbolContext SymbolContext;
        /// <summary>
        /// Set first in Dispose and checked by InitializeCards after its wait. This keeps cards
        /// from being built for a tab that has already been disposed.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// This and the other card backing fields stay null until CreateCards runs. Dispose relies
        /// on that through its null-conditional calls.
        /// </summary>
        private ISymbolOverviewAutochartistsCardViewModel _symbolOverviewAutochartistsCardViewModel;

        private ISymbolOverviewChartCardViewModel _symbolOverviewChartCardViewModel;

        private ISymbolOverviewDetailsCardViewModel _symbolOverviewDetailsCardViewModel;

        private ISymbolOverviewLeverageCardViewModel _symbolOverviewLeverageCardViewModel;

        private ISymbolOverviewMarketDepthCardViewModel _symbolOverviewMarketDepthCardViewModel;

        private ISymbolOverviewMarketHoursCardViewModel _symbolOverviewMarketHoursCardViewModel;

        private ISymbolOverviewNewsCardViewModel _symbolOverviewNewsCardViewModel;

        private ISymbolOverviewPluginsCardViewModel _symbolOverviewPluginsCardViewModel;

        private ISymbolOverviewPriceAlertCardViewModel _symbolOverviewPriceAlertCardViewModel;

        private ISymbolOverviewSentimentsCardViewModel _symbolOverviewSentimentsCardViewModel;

        private ISymbolOverviewSymbolDescriptionCardViewModel _symbolOverviewSymbolDescriptionCardViewModel;

        private ISymbolOverviewTradeStatisticsCardViewModel _symbolOverviewTradeStatisticsCardViewModel;

        /// <summary>
        /// Left to derived classes. Nothing in this base calls OnActivated or OnDeactivated.
        /// </summary>
        public abstract void OnActivated();

        public abstract void OnDeactivated();

        protected SymbolOverviewMainTabViewModelBase(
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
        {
            SymbolContext = symbolContext;
            _pluginId = pluginId;
            _mainThreadDispatcher = mainThreadDispatcher;
            _symbolOverviewChartCardViewModelFactory = symbolOverviewChartCardViewModelFactory;
            _symbolOverviewSentimentsCardViewModelFactory = symbolOverviewSentimentsCardViewModelFactory;
            _symbolOverviewMarketDepthCardViewModelFactory = symbolOverviewMarketDepthCardViewModelFactory;
            _symbolOverviewNewsCardViewModelFactory = symbolOverviewNewsCardViewModelFactory;
            _symbolOverviewSymbolDescriptionCardViewModelFactory = symbolOverviewSymbolDescriptionCardViewModelFactory;
            _symbolOverviewAutochartistsCardViewModelFactory = symbolOverviewAutochartistsCardViewModelFactory;
            _symbolOverviewDetailsCardViewModelFactory = symbolOverviewDetailsCardViewModelFactory;
            _symbolOverviewTradeStatisticsCardViewModelFactory = symbolOverviewTradeStatisticsCardViewModelFactory;
            _symbolOverviewMarketHoursCardViewModelFactory = symbolOverviewMarketHoursCardViewModelFactory;
            _symbolOverviewLeverageCardViewModelFactory = symbolOverviewLeverageCardViewModelFactory;
            _symbolOverviewPriceAlertCardViewModelFactory = symbolOverviewPriceAlertCardViewModelFactory;
            _chartRepository = chartRepository;
            // The provider factory runs here, exactly once per tab.
            // TabToolbarItemViewModelCollection reads from this single instance.
            _tabToolbarItemsProvider = toolbarItemsProviderFactory();
            _symbolOverviewPluginsCardViewModelFactory = symbolOverviewPluginsCardViewModelFactory;
            // The order-parameters factory is built for this tab's symbol context. Its result
            // feeds the action button factory, so the button exists before any card does.
            ActionButtonViewModel = createOrderActionButtonViewModelFactory.Create(createOrderParametersFactoryFactory(symbolContext));
            // A Task built with its constructor is cold. StartInitCards runs only after something
            // calls Start on Initialization, and a second Start on the same task throws.
            Initialization = new Task(StartInitCards);
        }

        /// <summary>
        /// Like every card property here, the setter is private and raises PropertyChanged. A view
        /// that bound before CreateCards ran then picks up the card when it is assigned.
        /// </summary>
        public ISymbolOverviewMarketDepthCardViewModel SymbolOverviewMarketDepthCardViewModel
        {
            get => _symbolOverviewMarketDepthCardViewModel;

            private set
            {
                _symbolOverviewMarketDepthCardViewModel = value;
                RaisePropertyChanged(nameof(SymbolOverviewMarketDepthCardViewModel));
            }
        }

        public ISymbolOverviewPriceAlertCardViewModel SymbolOverviewPriceAlertCardViewModel
        {
            get => _symbolOverviewPriceAlertCardViewModel;

            private set
            {
                _symbolOverviewPriceAlertCardViewModel = value;
                RaisePropertyChanged(nameof(SymbolOverviewPriceAlertCardViewModel));
            }
        }

        /// <summary>
        /// The task's body only hands InitializeCards to the dispatcher. Nothing awaits that work,
        /// so cards may still be null after this task has completed.
        /// </summary>
        public Task Initialization { get; }

        #region ITabViewModel

        /// <summary>
        /// Fixed screen identifier reported for analytics, the same for every symbol.
        /// </summary>
        public override string AnalyticScreenId => "SymbolOverview";

        /// <summary>
        /// Comes from the localized string resources, so it follows the app's language.
        /// </summary>
        public override string Title => MobileStrings.Overview;

        /// <summary>
        /// Forwards to the provider created in the constructor, so the toolbar items are not
        /// rebuilt on each read.
        /// </summary>
        public override IReadOnlyCollection<IToolbarItemViewModel> TabToolbarItemViewModelCollection => _tabToolbarItemsProvider.TabToolbarItemViewModelCollection;

        #endregion

        public ISymbolOverviewChartCardViewModel SymbolOverviewChartCardViewModel
        {
            get => _symbolOverviewChartCardViewModel;

            private set
            {
                _symbolOverviewChartCardViewModel = value;
                RaisePropertyChanged(nameof(SymbolOverviewChartCardViewModel));
            }
        }

        public ISymbolOverviewSentimentsCardViewModel SymbolOverviewSentimentsCardViewModel
        {
            get => _symbolOverviewSentimentsCardViewModel;

            private set
            {
                _symbolOverviewSentimentsCardViewModel = value;
                RaisePropertyChanged(nameof(SymbolOverviewSentimentsCardViewModel));
            }
        }

        public ISymbolOverviewNewsCardViewModel SymbolOverviewNewsCardViewModel
        {
            get => _symbolOverviewNewsCardViewModel;

            private set
            {
                _symbolOverviewNewsCardViewModel = value;
                RaisePropertyChanged(nameof(SymbolOverviewNewsCardViewModel));
            }
        }

        public ISymbolOverviewSymbolDescriptionCardViewModel SymbolOverviewSymbolDescriptionCardViewModel
        {
            get => _symbolOverviewSymbolDescriptionCardViewModel;

            private set
            {
                _symbolOverviewSymbolDescriptionCardViewModel = value;
                RaisePropertyChanged(nameof(SymbolOverviewSymbolDescriptionCardViewModel));
            }
        }

        public ISymbolOverviewAutochartistsCardViewModel SymbolOverviewAutochartistsCardViewModel
        {
            get => _symbolOverviewAutochartistsCardViewModel;

            private set
            {
                _symbolOverviewAutochartistsCardViewModel = value;
                RaisePropertyChanged(nameof(SymbolOverviewAutochartistsCardViewModel));
            }
        }

        public ISymbolOverviewDetailsCardViewModel SymbolOverviewDetailsCardViewModel
        {
            get => _symbolOverviewDetailsCardViewModel;

            private set
            {
                _symbolOverviewDetailsCardViewModel = value;
                RaisePropertyChanged(nameof(SymbolOverviewDetailsCardViewModel));
            }
        }

        public ISymbolOverviewTradeStatisticsCardViewModel SymbolOverviewTradeStatisticsCardViewModel
        {
            get => _symbolOverviewTradeStatisticsCardViewModel;

            private set
            {
                _symbolOverviewTradeStatisticsCardViewModel = value;
                RaisePropertyChanged(nameof(SymbolOverviewTradeStatisticsCardViewModel));
            }
        }

        public ISymbolOverviewMarketHoursCardViewModel SymbolOverviewMarketHoursCardViewModel
        {
            get => _symbolOverviewMarketHoursCardViewModel;

            private set
            {
                _symbolOverviewMarketHoursCardViewModel = value;
                RaisePropertyChanged(nameof(SymbolOverviewMarketHoursCardViewModel));
            }
        }

        public ISymbolOverviewLeverageCardViewModel SymbolOverviewLeverageCardViewModel
        {
            get => _symbolOverviewLeverageCardViewModel;

            private set
            {
                _symbolOverviewLeverageCardViewModel = value;
                RaisePropertyChanged(nameof(SymbolOverviewLeverageCardViewModel));
            }
        }

        public ISymbolOverviewPluginsCardViewModel SymbolOverviewPluginsCardViewModel
        {
            get => _symbolOverviewPluginsCardViewModel;
            private set
            {
                _symbolOverviewPluginsCardViewModel = value;
                RaisePropertyChanged(nameof(SymbolOverviewPluginsCardViewModel));
            }
        }

        /// <summary>
        /// Set once in the constructor and never replaced. Dispose disposes it without a null
        /// check.
        /// </summary>
        public IActionButtonViewModel ActionButtonViewModel { get; }

        /// <summary>
        /// Waits for the chart repository, stops if the tab was disposed in the meantime, and
        /// otherwise builds all cards inside one trace measurement. It is invoked from the
        /// dispatcher callback without being awaited.
        /// </summary>
        private async Task InitializeCards()
        {
            // This wait must come first, because CreateCards reads
            // _chartRepository.LocalChartContext for the chart card.
            await _chartRepository.ReadyAsync();

            // A tab disposed during the wait builds no cards, as nothing would dispose them.
            if (_isDisposed)
                return;

            // This outer measurement spans the whole CreateCards call. Each card gets its own
            // named measurement inside it.
            using (SystemTrace.Measure())
                CreateCards();
        }

        /// <summary>
        /// Each assignment uses ??=, so a card that is already set, whether from an earlier call or
        /// from a derived class, is kept and its factory is not called. For example, a second call
        /// with the chart card already present creates nothing for that card, and its property
        /// setter does not fire. Cards are created one after another in the order listed here. Each
        /// assignment raises its own property change.
        /// </summary>
        protected virtual void CreateCards()
        {
            // The chart card is the only card built from two inputs: the repository's local chart
            // context and the symbol context.
            using (SystemTrace.Measure(() => $"Resolve {nameof(ISymbolOverviewChartCardViewModel)}"))
                SymbolOverviewChartCardViewModel??= _symbolOverviewChartCardViewModelFactory.Invoke(_chartRepository.LocalChartContext, SymbolContext);

            using (SystemTrace.Measure(() => $"Resolve {nameof(ISymbolOverviewSentimentsCardViewModel)}"))
                SymbolOverviewSentimentsCardViewModel??= _symbolOverviewSentimentsCardViewModelFactory.Invoke(SymbolContext);

            // Each card is wrapped in its own named trace measure, so the time spent creating each
            // card shows up separately.
            using (SystemTrace.Measure(() => $"Resolve {nameof(ISymbolOverviewMarketDepthCardViewModel)}"))
               SymbolOverviewMarketDepthCardViewModel??=_symbolOverviewMarketDepthCardViewModelFactory.Invoke(SymbolContext);

            using (SystemTrace.Measure(() => $"Resolve {nameof(ISymbolOverviewNewsCardViewModel)}"))
                SymbolOverviewNewsCardViewModel??=
                    _symbolOverviewNewsCardViewModelFactory.Invoke(SymbolContext);

            using (SystemTrace.Measure(() => $"Resolve {nameof(ISymbolOverviewAutochartistsCardViewModel)}"))
                SymbolOverviewAutochartistsCardViewModel??= _symbolOverviewAutochartistsCardViewModelFactory.Invoke(SymbolContext);

            using (SystemTrace.Measure(() => $"Resolve {nameof(ISymbolOverviewDetailsCardViewModel)}"))
                SymbolOverviewDetailsCardViewModel??= _symbolOverviewDetailsCardViewModelFactory.Invoke(SymbolContext);

            using (SystemTrace.Measure(() => $"Resolve {nameof(ISymbolOverviewTradeStatisticsCardViewModel)}"))
                SymbolOverviewTradeStatisticsCardViewModel??= _symbolOverviewTradeStatisticsCardViewModelFactory.Create(SymbolContext);

            using (SystemTrace.Measure(() => $"Resolve {nameof(ISymbolOverviewMarketHoursCardViewModel)}"))
                SymbolOverviewMarketHoursCardViewModel??= _symbolOverviewMarketHoursCardViewModelFactory.Create(SymbolContext);

            using (SystemTrace.Measure(() => $"Resolve {nameof(ISymbolOverviewLeverageCardViewModel)}"))
                SymbolOverviewLeverageCardViewModel??= _symbolOverviewLeverageCardViewModelFactory.Create(SymbolContext);

            // The price alert and market depth properties are declared before the others, but they
            // are still created in this sequence.
            using (SystemTrace.Measure(() => $"Resolve {nameof(ISymbolOverviewPriceAlertCardViewModel)}"))
                SymbolOverviewPriceAlertCardViewModel??=_symbolOverviewPriceAlertCardViewModelFactory.Invoke(SymbolContext);

            using (SystemTrace.Measure(() => $"Resolve {nameof(ISymbolOverviewSymbolDescriptionCardViewModel)}"))
                SymbolOverviewSymbolDescriptionCardViewModel??= _symbolOverviewSymbolDescriptionCardViewModelFactory.Invoke(SymbolContext);

            // This is the only card that receives _pluginId. A null id is passed through as is.
            using (SystemTrace.Measure(() => $"Resolve {nameof(ISymbolOverviewPluginsCardViewModel)}"))
                SymbolOverviewPluginsCardViewModel??= _symbolOverviewPluginsCardViewModelFactory.Create(
                    SymbolContext,
                    _pluginId);
        }

        /// <summary>
        /// The body of the Initialization task. It runs on whatever thread executes the task and
        /// only schedules InitializeCards on the main thread.
        /// </summary>
        private void StartInitCards()
        {
            // High priority asks the dispatcher to run the callback ahead of normal-priority work.
            // The returned value is not awaited, so this method returns as soon as the work is
            // queued.
            _mainThreadDispatcher.ExecuteAsync(() =>
            {
                // The Task returned by InitializeCards is discarded, so an exception thrown after
                // its await does not reach this callback.
                InitializeCards();
            }, priority: DispatcherPriority.High);
        }

        /// <summary>
        /// Disposes only what exists: cards never created are null and are skipped by the ?. calls.
        /// The provider and button were created in the constructor and are disposed
        /// unconditionally.
        /// </summary>
        public override void Dispose()
        {
            // The flag is set before anything is disposed, so an InitializeCards call resuming
            // after ReadyAsync sees it and creates nothing. The chart card is cast to IDisposable
            // because its interface is disposed only through that cast. A card that does not
            // implement IDisposable is left alone.
            _isDisposed = true;
            (SymbolOverviewChartCardViewModel as IDisposable)?.Dispose();
            // These cards are disposed in a different order from the one they were created in.
            // None of these calls depends on another card.
            SymbolOverviewAutochartistsCardViewModel?.Dispose();
            SymbolOverviewDetailsCardViewModel?.Dispose();
            SymbolOverviewMarketHoursCardViewModel?.Dispose();
            SymbolOverviewLeverageCardViewModel?.Dispose();
            SymbolOverviewNewsCardViewModel?.Dispose();
            SymbolOverviewSymbolDescriptionCardViewModel?.Dispose();
            SymbolOverviewTradeStatisticsCardViewModel?.Dispose();
            SymbolOverviewMarketDepthCardViewModel?.Dispose();
            SymbolOverviewSentimentsCardViewModel?.Dispose();
            SymbolOverviewPriceAlertCardViewModel?.Dispose();
            SymbolOverviewPluginsCardViewModel?.Dispose();
            // The provider and the action button are owned by this tab, so they are released here
            // with the cards.
            _tabToolbarItemsProvider.Dispose();
            ActionButtonViewModel.Dispose();
            // The base class is disposed last, after everything this class created has been
            // released.
            base.Dispose();
        }
    }
}
