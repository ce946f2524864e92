/*
 * Declares how a text drawing yields its text, font size and colour.
 */
using Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;

namespace Mobile.ViewModels.Chart.Panels.Drawings;

public interface ITextParametersFactory
{
    TextParameters CreateFromDrawing(IUIThreadText drawing);
}
