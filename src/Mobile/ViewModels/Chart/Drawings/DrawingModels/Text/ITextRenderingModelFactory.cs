/*
 * Declares how a text drawing and its A and C pixel points become a text rendering model.
 */
using Mobile.Domain.Geometry;
using Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.Text;

public interface ITextRenderingModelFactory
{
    ITextRenderingModel Create(IUIThreadText uiThreadText, PixelCoordinates aPixelCoordinates, PixelCoordinates cPixelCoordinates);
}
