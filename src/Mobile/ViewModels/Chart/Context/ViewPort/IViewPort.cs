namespace Mobile.ViewModels.Chart.Context.ViewPort;

/// <summary>
/// The part of the chart on the screen.
/// </summary>
public interface IViewPort
{
    /// <summary>
    /// The position of the screen's left edge.
    /// </summary>
    ChartXCoordinate XCoordinate { get; set; }

    /// <summary>
    /// The bar index the chart shows first when opened.
    /// </summary>
    int DefaultStartIndex { get; }

    /// <summary>
    /// The time of the bar at index 0.
    /// </summary>
    DateTime StartTime { get; }

    event Action Changed;
}
