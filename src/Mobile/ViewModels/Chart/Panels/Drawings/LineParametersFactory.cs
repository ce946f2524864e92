using Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;

namespace Mobile.ViewModels.Chart.Panels.Drawings;

/// <summary>
/// A drawing's lines take its style's colour and line width.
/// </summary>
[Export(InstanceKind.Single, typeof(ILineParametersFactory))]
public sealed class LineParametersFactory : ILineParametersFactory
{
    public LineParameters CreateFromDrawing(IUIThreadDrawing drawing)
    {
        return new LineParameters(drawing.Style.Color, drawing.Style.LineWidth);
    }
}
