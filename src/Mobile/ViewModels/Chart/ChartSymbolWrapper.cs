/*
 * Holds two views of the chart's symbol: an ISymbol for the main thread and a
 * ThreadSafeChartSymbol for the UI thread. Every setter and raiser asserts that it runs on its own
 * thread. Replacing the main-thread symbol raises MainThreadReplaced. The UI-thread symbol is set
 * silently, and its change and quote events fire only when a caller requests them.
 */
using Core.Tools.Threading.Asserts;
using Mobile.Domain.Symbols;
using Mobile.ViewModels.Chart.Symbol;

namespace Mobile.ViewModels.Chart;

public sealed class ChartSymbolWrapper : IChartSymbolWrapper
{
    public ISymbol MainThreadSymbol { get; private set; }
    public ThreadSafeChartSymbol UIThreadSymbol { get; private set; }

    public event Action MainThreadReplaced;
    public event Action ChangedInUIThread;
    public event Action QuotesChangedInUIThread;

    public void SetSymbolModelInMainThread(ISymbol symbol)
    {
        ThreadAssert.IsMain();
        MainThreadSymbol = symbol;
        MainThreadReplaced.Raise();
    }

    public void SetUIThreadSymbol(ThreadSafeChartSymbol symbol)
    {
        ThreadAssert.IsUI();
        UIThreadSymbol = symbol;
    }

    public void RaiseChangedInUIThread()
    {
        ThreadAssert.IsUI();
        ChangedInUIThread.Raise();
    }

    public void RaiseQuotesChangedInUIThread()
    {
        ThreadAssert.IsUI();
        QuotesChangedInUIThread.Raise();
    }
}
