using Mobile.ViewModels.Chart.Context;

namespace Mobile.ViewModels.Chart.Panels;

/// <summary>
/// One panel of a chart on the screen.
/// </summary>
public interface IPanelViewModel
{
    IChartContext ChartContext { get; }
    IPanelContext PanelContext { get; }
    ScaleMode ScaleMode { get; }

    /// <summary>
    /// The mapping that shows the visible price range over the panel's height; null while no
    /// prices are visible.
    /// </summary>
    IYTransformation GetYTransformationForScaleToFit();

    /// <summary>
    /// Applies the mapping that fits the visible prices at once.
    /// </summary>
    void ScaleToFit();

    string GetPrefixForLogs();
}
