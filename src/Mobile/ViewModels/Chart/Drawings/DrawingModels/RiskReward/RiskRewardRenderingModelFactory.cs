/*
 * Turns the four pixel points of a risk/reward drawing into its rendering model. The full
 * rectangle is derived once, and every shape is then read off that rectangle, so the frame and the
 * dots always agree.
 */
using Core.Container;
using Mobile.Domain.Geometry;
using Mobile.ViewModels.Chart.Drawings.Shapes;
using Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;

/// <summary>
/// Places the frame and the ten handles on the full rectangle of the four points. The middle
/// handles of the top and bottom edges move only vertically.
/// </summary>
[Export(InstanceKind.Single, typeof(IRiskRewardRenderingModelFactory))]
public sealed class RiskRewardRenderingModelFactory : IRiskRewardRenderingModelFactory
{
    /// <summary>
    /// Passed unchanged into every model this factory builds.
    /// </summary>
    private const double MinStepFromMiddleLine = 10;
    private const ShapeMovingInteractionKind Free = ShapeMovingInteractionKind.MoveVerticallyAndHorizontally;

    private readonly IFullRectangleCoordinatesFactory _fullRectangleCoordinatesFactory;

    public RiskRewardRenderingModelFactory(IFullRectangleCoordinatesFactory fullRectangleCoordinatesFactory)
    {
        _fullRectangleCoordinatesFactory = fullRectangleCoordinatesFactory;
    }

    public IRiskRewardRenderingModel Create(IUIThreadRiskReward drawing, PixelCoordinates topLeft, PixelCoordinates middleLeft,
        PixelCoordinates bottomLeft, PixelCoordinates middleRight)
    {
        // middleLeft is passed twice, in the second and fifth places. The rectangle comes only
        // from these pixel points and never from the drawing's chart points.
        var rectangle = _fullRectangleCoordinatesFactory.CreateFromRiskRewardCoords(topLeft, middleLeft, bottomLeft, middleRight, middleLeft);

        // The dots bind by position to the record's parameters. O is the centre. A, A1, B, B1, C,
        // C1, D and D1 then run from the top-left corner down the left edge, along the bottom, up
        // the right edge and back along the top. Swapping two arguments silently moves a dot.
        return new RiskRewardRenderingModel(
            drawing,
            new FrameShape(rectangle.TopLeft, rectangle.BottomRight, Free),
            new DotShape(rectangle.Center, Free, null),
            new DotShape(rectangle.TopLeft, Free, null),
            new DotShape(rectangle.MiddleLeft, Free, null),
            new DotShape(rectangle.BottomLeft, Free, null),
            new DotShape(rectangle.BottomMiddle, ShapeMovingInteractionKind.MoveVertically, AnchorKind.OnlyVertical),
            new DotShape(rectangle.BottomRight, Free, null),
            new DotShape(rectangle.MiddleRight, Free, null),
            new DotShape(rectangle.TopRight, Free, null),
            new DotShape(rectangle.TopMiddle, ShapeMovingInteractionKind.MoveVertically, AnchorKind.OnlyVertical),
            drawing.TopBottomRatio,
            MinStepFromMiddleLine);
    }
}
