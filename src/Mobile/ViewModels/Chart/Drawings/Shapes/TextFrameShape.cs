using Mobile.Domain.Geometry;
using Mobile.ViewModels.Chart.Panels.Drawings;

namespace Mobile.ViewModels.Chart.Drawings.Shapes;

/// <summary>
/// The frame of a text drawing, with the line and text it is drawn with.
/// </summary>
public sealed class TextFrameShape : FrameShape
{
    public TextFrameShape(PixelCoordinates topLeft, PixelCoordinates bottomRight, ShapeMovingInteractionKind movingInteractionKind,
        LineParameters lineParameters, TextParameters textParameters)
        : base(topLeft, bottomRight, movingInteractionKind)
    {
        LineParameters = lineParameters;
        TextParameters = textParameters;
    }

    public LineParameters LineParameters { get; }
    public TextParameters TextParameters { get; }
}
