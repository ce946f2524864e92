/*
 * Declares how any UI-thread drawing yields its line colour and width.
 */
using Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;

namespace Mobile.ViewModels.Chart.Panels.Drawings;

public interface ILineParametersFactory
{
    LineParameters CreateFromDrawing(IUIThreadDrawing drawing);
}
