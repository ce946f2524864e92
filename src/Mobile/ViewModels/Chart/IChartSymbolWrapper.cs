using Mobile.Domain.Symbols;
using Mobile.ViewModels.Chart.Symbol;

namespace Mobile.ViewModels.Chart;

/// <summary>
/// A chart's main symbol: its model for the main thread and its copy for the UI thread, each with
/// its own events.
/// </summary>
public interface IChartSymbolWrapper
{
    ISymbol MainThreadSymbol { get; }
    ThreadSafeChartSymbol UIThreadSymbol { get; }

    event Action MainThreadReplaced;
    event Action ChangedInUIThread;
    event Action QuotesChangedInUIThread;

    void SetSymbolModelInMainThread(ISymbol symbol);
    void SetUIThreadSymbol(ThreadSafeChartSymbol symbol);
    void RaiseChangedInUIThread();
    void RaiseQuotesChangedInUIThread();
}
