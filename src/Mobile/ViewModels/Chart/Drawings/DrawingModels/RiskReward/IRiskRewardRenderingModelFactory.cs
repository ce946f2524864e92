using Mobile.Domain.Geometry;
using Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;

public interface IRiskRewardRenderingModelFactory
{
    /// <summary>
    /// The model of the drawing with its handles at the four points.
    /// </summary>
    IRiskRewardRenderingModel Create(IUIThreadRiskReward drawing, PixelCoordinates topLeft, PixelCoordinates middleLeft,
        PixelCoordinates bottomLeft, PixelCoordinates middleRight);
}
