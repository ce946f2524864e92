using Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;

namespace Mobile.ViewModels.Chart.Panels.Drawings;

/// <summary>
/// A text drawing's text is written in its style's colour and font size.
/// </summary>
[Export(InstanceKind.Single, typeof(ITextParametersFactory))]
public sealed class TextParametersFactory : ITextParametersFactory
{
    public TextParameters CreateFromDrawing(IUIThreadText drawing)
    {
        return new TextParameters(drawing.Text, drawing.Style.FontSize, drawing.Style.Color);
    }
}
