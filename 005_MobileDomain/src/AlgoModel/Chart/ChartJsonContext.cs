namespace Mobile.AlgoModel.Chart;

public sealed class ChartJsonContext : IChartJsonContext
{
}
