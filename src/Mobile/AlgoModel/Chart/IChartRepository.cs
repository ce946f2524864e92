using Mobile.Domain.Application.Ready;

namespace Mobile.AlgoModel.Chart;

/// <summary>
/// The app's charts; ready once the trading server's symbols are known.
/// </summary>
public interface IChartRepository : IReadyStatusProvider
{
    /// <summary>
    /// The settings of the chart shown inside screens other than the full-screen chart.
    /// </summary>
    IChartJsonContext LocalChartContext { get; }
}
