using Mobile.ViewModels.Chart.Context.ViewPort;

namespace Mobile.ViewModels.Chart.Extensions;

public static class ChartXCoordinateExtensions
{
    /// <summary>
    /// How many pixels apart the two positions are at the zoom.
    /// </summary>
    public static double GetPixelDistance(this ChartXCoordinate coordinate, ChartXCoordinate other, ZoomParameters zoomParameters)
    {
        return Math.Abs((coordinate.Index - other.Index) * zoomParameters.BarWidth + coordinate.Offset - other.Offset);
    }
}
