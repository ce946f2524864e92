using Mobile.ViewModels.Chart.Drawings.Shapes;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.Text;

/// <summary>
/// A text drawing on the screen: its frame, its corners a, b, c and d going round it, the middles
/// of its edges and its centre.
/// </summary>
public interface ITextRenderingModel
{
    string DrawingId { get; }
    TextFrameShape FrameShape { get; }
    DotShape AShape { get; }
    DotShape AbShape { get; }
    DotShape BShape { get; }
    DotShape BcShape { get; }
    DotShape CShape { get; }
    DotShape CdShape { get; }
    DotShape DShape { get; }
    DotShape AdShape { get; }
    DotShape AcShape { get; }
}
