/*
 * Carries one risk/reward drawing with its frame, nine dot shapes placed on that frame, the
 * top/bottom ratio and the minimum step from the middle line, as one immutable value for
 * rendering.
 */
using Mobile.ViewModels.Chart.Drawings.Shapes;
using Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;

public sealed record RiskRewardRenderingModel(
    IUIThreadRiskReward Drawing,
    FrameShape RectangleFrameShape,
    DotShape ODotShape,
    DotShape ADotShape,
    DotShape A1DotShape,
    DotShape BDotShape,
    DotShape B1DotShape,
    DotShape CDotShape,
    DotShape C1DotShape,
    DotShape DDotShape,
    DotShape D1DotShape,
    decimal? TopBottomRatio,
    double MinStepFromMiddleLine) : IRiskRewardRenderingModel;
