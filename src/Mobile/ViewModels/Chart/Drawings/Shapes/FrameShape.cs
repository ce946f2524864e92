using Mobile.Domain.Geometry;

namespace Mobile.ViewModels.Chart.Drawings.Shapes;

/// <summary>
/// A rectangle between two opposite corners; grabbing it moves the whole drawing.
/// </summary>
public class FrameShape : IShape
{
    public FrameShape(PixelCoordinates topLeft, PixelCoordinates bottomRight, ShapeMovingInteractionKind movingInteractionKind)
    {
        TopLeft = topLeft;
        BottomRight = bottomRight;
        MovingInteractionKind = movingInteractionKind;
    }

    public PixelCoordinates TopLeft { get; }
    public PixelCoordinates BottomRight { get; }
    public PixelCoordinates CenterPixelCoordinates => (TopLeft + BottomRight) / 2;
    public ShapeMovingInteractionKind MovingInteractionKind { get; }
}
