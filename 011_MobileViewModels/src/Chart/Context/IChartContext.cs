namespace Mobile.ViewModels.Chart.Context;

public interface IChartContext
{
    /// <summary>
    /// The chart's main symbol.
    /// </summary>
    IChartSymbolWrapper SymbolWrapper { get; }
}
