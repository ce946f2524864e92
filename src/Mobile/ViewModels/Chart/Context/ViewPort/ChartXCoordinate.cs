namespace Mobile.ViewModels.Chart.Context.ViewPort;

/// <summary>
/// A horizontal position on the chart: a bar index and a pixel offset into that bar.
/// </summary>
public readonly record struct ChartXCoordinate(int Index, double Offset);
