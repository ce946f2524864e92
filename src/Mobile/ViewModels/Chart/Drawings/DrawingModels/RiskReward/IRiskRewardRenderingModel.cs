using Mobile.ViewModels.Chart.Drawings.Shapes;
using Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;

/// <summary>
/// A risk/reward drawing on the screen: its frame and handles. A, A1 and B are the top, middle and
/// bottom left corners, B1 and D1 the bottom and top middles, C, C1 and D the bottom, middle and top
/// right, and O the centre.
/// </summary>
public interface IRiskRewardRenderingModel
{
    IUIThreadRiskReward Drawing { get; }
    FrameShape RectangleFrameShape { get; }
    DotShape ODotShape { get; }
    DotShape ADotShape { get; }
    DotShape A1DotShape { get; }
    DotShape BDotShape { get; }
    DotShape B1DotShape { get; }
    DotShape CDotShape { get; }
    DotShape C1DotShape { get; }
    DotShape DDotShape { get; }
    DotShape D1DotShape { get; }

    /// <summary>
    /// The drawing's locked top-to-middle versus middle-to-bottom ratio, if any.
    /// </summary>
    decimal? TopBottomRatio { get; }

    /// <summary>
    /// How close, in pixels, the top and bottom lines may come to the middle one.
    /// </summary>
    double MinStepFromMiddleLine { get; }
}
