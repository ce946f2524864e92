using Mobile.Domain.Application.Events;
using Mobile.ViewModels.Chart.Panels.ScalePrecision;
using Mobile.ViewModels.Chart.Services;

namespace Mobile.ViewModels.Chart.Context;

/// <summary>
/// The state of one panel of a chart (the price panel or an indicator's), used on the UI thread.
/// </summary>
public interface IPanelContext
{
    string PanelId { get; }
    IChartContext ChartContext { get; }
    IScalePrecisionValueSource ScalePrecisionValueSource { get; }
    IPriceFormattingService PriceFormattingService { get; }

    /// <summary>
    /// Setting a mapping equal to the current one changes nothing.
    /// </summary>
    IYTransformation YTransformation { get; set; }

    IEvent<IPriceTransformationChangedListener> PriceTransformationChangedEvent { get; }
}
