/*
 * Holds the chart's horizontal position. It starts at DefaultStartIndex with a second coordinate
 * of 0. Every assignment to XCoordinate raises Changed, even when the new value equals the old
 * one.
 */
namespace Mobile.ViewModels.Chart.Context.ViewPort;

public sealed class ViewPort : IViewPort
{
    private ChartXCoordinate _xCoordinate;

    public ViewPort(int defaultStartIndex, DateTime startTime)
    {
        DefaultStartIndex = defaultStartIndex;
        StartTime = startTime;
        _xCoordinate = new ChartXCoordinate(defaultStartIndex, 0);
    }

    public int DefaultStartIndex { get; }
    public DateTime StartTime { get; }

    public ChartXCoordinate XCoordinate
    {
        get => _xCoordinate;
        set
        {
            _xCoordinate = value;
            Changed.Raise();
        }
    }

    public event Action Changed;
}
