namespace Mobile.AlgoModel.Chart;

/// <summary>
/// The chart's settings in the form the chart's web view exchanges.
/// </summary>
public interface IChartJsonContext
{
}
