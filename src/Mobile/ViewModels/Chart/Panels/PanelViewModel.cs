/*
 * Holds one chart panel's context, height and scale mode, and fits the panel's vertical scale to
 * the visible price range.
 */
using Mobile.ViewModels.Chart.Context;

namespace Mobile.ViewModels.Chart.Panels;

public sealed class PanelViewModel : IPanelViewModel
{
    public PanelViewModel(IPanelContext panelContext, double heightInPixels)
    {
        PanelContext = panelContext;
        HeightInPixels = heightInPixels;
    }

    public IChartContext ChartContext => PanelContext.ChartContext;
    public IPanelContext PanelContext { get; }
    public double HeightInPixels { get; }
    public ScaleMode ScaleMode { get; set; }

    /// <summary>
    /// The lowest and highest price of the bars on the screen; set as the chart scrolls.
    /// </summary>
    public (double Low, double High)? VisiblePriceRange { get; set; }

    public IYTransformation GetYTransformationForScaleToFit()
    {
        // For example, a range of 100–120 on a 400-pixel panel gives 20 / 400 = 0.05 per pixel,
        // anchored at 120. No range, or a High that is not above Low, gives null.
        return VisiblePriceRange is { } range && range.High > range.Low
            ? new YTransformation((range.High - range.Low) / HeightInPixels, range.High)
            : null;
    }

    public void ScaleToFit()
    {
        // Without a usable range, the panel keeps its current transformation.
        if (GetYTransformationForScaleToFit() is { } yTransformation)
        {
            PanelContext.YTransformation = yTransformation;
        }
    }

    public string GetPrefixForLogs()
    {
        return $"[{PanelContext.PanelId}] ";
    }
}
