using Mobile.Domain.Drawings;

namespace Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;

/// <summary>
/// A risk/reward drawing: four price points (top left, middle left, bottom left, middle right),
/// or none yet for a new one.
/// </summary>
public interface IUIThreadRiskReward : IUIThreadDrawing
{
    bool IsNewDrawing { get; }
    ChartPoint APoint { get; }
    ChartPoint BPoint { get; }
    ChartPoint CPoint { get; }
    ChartPoint DPoint { get; }

    /// <summary>
    /// When set, the top-to-middle distance is kept this many times the middle-to-bottom one.
    /// </summary>
    decimal? TopBottomRatio { get; }
}
