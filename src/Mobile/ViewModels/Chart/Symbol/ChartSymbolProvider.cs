/*
 * Supplies a chart with one symbol, found by name in a symbol repository, and keeps its quotes
 * current. It is built on the UI thread, but subscriptions and lookups run on the main thread.
 * Each result or quote change is read there and handed to the UI thread as plain values. On the UI
 * thread a ThreadSafeChartSymbol is built per lookup and given to the wrapper, and later quote
 * changes only update its Ask and Bid.
 */
using System;
using Core.Container;
using Core.Tools.Threading.Asserts;
using Core.Tools.Threading.Dispatcher;
using Mobile.Domain.Promises;
using Mobile.Domain.Symbols;
using Mobile.Domain.Symbols.Promises;
using Mobile.ViewModels.Instrumentation.ThreadZone;

namespace Mobile.ViewModels.Chart.Symbol
{
    [UIThreadZone]
    [Export(InstanceKind.PerDependency, typeof(IChartSymbolProvider))]
    public class ChartSymbolProvider : IChartSymbolProvider, IDisposable
    {
        private readonly IMainThreadDispatcher _mainThreadDispatcher;
        private readonly string _symbolName;
        private readonly Lazy<ISymbolRepository> _symbolRepository;
        private readonly IUIThreadDispatcher _uiThreadDispatcher;
        private ISymbol _symbolModel;
        private ThreadSafeChartSymbol _threadSafeChartSymbol;

        public ChartSymbolProvider(
            string symbolName,
            Lazy<ISymbolRepository> symbolRepository,
            IMainThreadDispatcher mainThreadDispatcher,
            IUIThreadDispatcher uiThreadDispatcher,
            Func<IChartSymbolWrapper> chartSymbolWrapperFactory)
        {
            // The wrapper is created synchronously here, while all repository work is queued to
            // the main thread.
            ThreadAssert.IsUI();
            _symbolName = symbolName;
            _symbolRepository = symbolRepository;
            _mainThreadDispatcher = mainThreadDispatcher;
            _uiThreadDispatcher = uiThreadDispatcher;
            SymbolWrapper = chartSymbolWrapperFactory();

            _mainThreadDispatcher.ExecuteAsync(() =>
            {
                // Subscribing before checking IsReady means a repository that becomes ready
                // between the two still triggers a lookup.
                _symbolRepository.Value.Ready += OnSymbolRepositoryReady;
                if (symbolRepository.Value.IsReady)
                    GetSymbolAsync();
            }, "ChartSymbolProvider.Initialize");
        }

        public IChartSymbolWrapper SymbolWrapper { get; }

        private void GetSymbolAsync()
        {
            _symbolRepository.Value.GetSymbolModelByName(_symbolName).OnSuccess(OnSymbolObtainedMainThread);
        }

        private void OnSymbolRepositoryReady()
        {
            GetSymbolAsync();
        }

        private void OnSymbolObtainedMainThread(GetSymbolModelPromiseResult result)
        {
            // A repeated lookup, from Ready firing again or from both paths above, detaches the
            // old model first, so quote handlers are not doubled.
            if (_symbolModel != null)
                _symbolModel.QuotesChanged -= OnQuotesChangedMainThread;
            _symbolModel = result.SymbolModel;
            _symbolModel.QuotesChanged += OnQuotesChangedMainThread;

            SymbolWrapper.SetSymbolModelInMainThread(_symbolModel);

            // Digits and quotes are copied on the main thread and captured, so the UI-thread
            // callback never reads _symbolModel.
            var digitsInfo = _symbolModel.DigitsInfo;
            var ask = _symbolModel.Ask;
            var bid = _symbolModel.Bid;
            _uiThreadDispatcher.ExecuteAsync(() => OnSymbolObtainedUIThread(digitsInfo, ask, bid),
                "ChartSymbolProvider.OnSymbolObtainedUIThread");
        }

        private void OnSymbolObtainedUIThread(DigitsInfo digitsInfo, Domain.Symbols.Quotes.Quote? ask,
            Domain.Symbols.Quotes.Quote? bid)
        {
            // Replaced on every lookup, so the wrapper's UI-thread symbol is reset along with its
            // model.
            _threadSafeChartSymbol = new ThreadSafeChartSymbol(digitsInfo, ask, bid);
            SymbolWrapper.SetUIThreadSymbol(_threadSafeChartSymbol);
            SymbolWrapper.RaiseChangedInUIThread();
            SymbolWrapper.RaiseQuotesChangedInUIThread();
        }


        private void OnQuotesChangedMainThread(QuoteType quoteType)
        {
            // Both quotes are reread whatever quoteType changed.
            var ask = _symbolModel.Ask;
            var bid = _symbolModel.Bid;
            _uiThreadDispatcher.ExecuteAsync(() => OnQuotesChanged(ask, bid), "ChartSymbolProvider.OnQuotesChanged");
        }

        private void OnQuotesChanged(Domain.Symbols.Quotes.Quote? ask, Domain.Symbols.Quotes.Quote? bid)
        {
            // Relies on OnSymbolObtainedUIThread having already set _threadSafeChartSymbol.
            _threadSafeChartSymbol.Ask = ask;
            _threadSafeChartSymbol.Bid = bid;
            SymbolWrapper.RaiseQuotesChangedInUIThread();
        }

        public void Dispose()
        {
            // Detaching runs on the main thread, where the handlers were attached.
            _mainThreadDispatcher.ExecuteAsync(() =>
            {
                // Dispose returns before this runs, since the detach is only queued.
                _symbolRepository.Value.Ready -= OnSymbolRepositoryReady;
                if (_symbolModel != null)
                    _symbolModel.QuotesChanged -= OnQuotesChangedMainThread;
            }, "ChartSymbolProvider.Dispose");
        }
    }
}
