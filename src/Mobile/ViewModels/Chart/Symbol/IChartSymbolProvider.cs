namespace Mobile.ViewModels.Chart.Symbol;

/// <summary>
/// Fetches a chart's symbol by name and keeps its prices current.
/// </summary>
public interface IChartSymbolProvider : IDisposable
{
    IChartSymbolWrapper SymbolWrapper { get; }
}
