using Mobile.Domain.Symbols;
using Mobile.Domain.Symbols.Quotes;

namespace Mobile.ViewModels.Chart.Symbol;

/// <summary>
/// The chart's copy of its symbol's digits and prices, for the UI thread.
/// </summary>
public sealed class ThreadSafeChartSymbol
{
    public ThreadSafeChartSymbol(DigitsInfo digitsInfo, Quote? ask, Quote? bid)
    {
        DigitsInfo = digitsInfo;
        Ask = ask;
        Bid = bid;
    }

    public DigitsInfo DigitsInfo { get; }
    public Quote? Ask { get; set; }
    public Quote? Bid { get; set; }
}
