using Mobile.Domain.Drawings;
using Mobile.Domain.Geometry;

namespace Mobile.ViewModels.Chart.Geometry;

public interface IUIThreadTransformationsProvider
{
    /// <summary>
    /// Where a time and price of the chart are on the panel's screen.
    /// </summary>
    PixelCoordinates GetPixelCoordinates(ChartPoint chartPoint);
}
