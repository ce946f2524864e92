using Mobile.Domain.Drawings;
using Mobile.Domain.Geometry;

namespace Mobile.ViewModels.Chart.Geometry;

/// <summary>
/// Maps a time through the chart's view port and zoom, and a price through the panel's mapping.
/// </summary>
public sealed class UIThreadTransformationsProvider : IUIThreadTransformationsProvider
{
    private readonly IPanelContext _panelContext;

    public UIThreadTransformationsProvider(IPanelContext panelContext)
    {
        _panelContext = panelContext;
    }

    public PixelCoordinates GetPixelCoordinates(ChartPoint chartPoint)
    {
        var chart = _panelContext.ChartContext;
        var barIndex = (chartPoint.Time - chart.ViewPort.StartTime) / chart.ZoomParameters.BarDuration;
        var x = (barIndex - chart.ViewPort.XCoordinate.Index) * chart.ZoomParameters.BarWidth - chart.ViewPort.XCoordinate.Offset;
        return new PixelCoordinates(x, _panelContext.YTransformation.PriceToPixel(chartPoint.Price));
    }
}
