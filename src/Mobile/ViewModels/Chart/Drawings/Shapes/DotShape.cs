using Mobile.Domain.Geometry;

namespace Mobile.ViewModels.Chart.Drawings.Shapes;

/// <summary>
/// A handle at one point.
/// </summary>
public sealed class DotShape : IShape
{
    public DotShape(PixelCoordinates pixelCoordinates, ShapeMovingInteractionKind movingInteractionKind, AnchorKind? anchorKind)
    {
        PixelCoordinates = pixelCoordinates;
        MovingInteractionKind = movingInteractionKind;
        AnchorKind = anchorKind;
    }

    public PixelCoordinates PixelCoordinates { get; }
    public ShapeMovingInteractionKind MovingInteractionKind { get; }

    /// <summary>
    /// Null for a handle that moves freely.
    /// </summary>
    public AnchorKind? AnchorKind { get; }
}
