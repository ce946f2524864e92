/*
 * Holds a text drawing's id, its text frame and nine dot shapes as one immutable value that
 * rendering reads.
 */
using Mobile.ViewModels.Chart.Drawings.Shapes;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.Text;

public sealed record TextRenderingModel(
    string DrawingId,
    TextFrameShape FrameShape,
    DotShape AShape,
    DotShape AbShape,
    DotShape BShape,
    DotShape BcShape,
    DotShape CShape,
    DotShape CdShape,
    DotShape DShape,
    DotShape AdShape,
    DotShape AcShape) : ITextRenderingModel;
