/*
 * Takes a risk-reward drawing's left, middle and right pixel points and returns four corner points
 * judged valid for the given rendering model.
 */
using Mobile.Domain.Geometry;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;

public interface IRiskRewardCoordinatesValidationService
{
    (PixelCoordinates topLeft, PixelCoordinates bottomLeft, PixelCoordinates topRight, PixelCoordinates bottomRight)
        GetValidCoordinates(IRiskRewardRenderingModel riskRewardRenderingModel, PixelCoordinates topLeft,
            PixelCoordinates middleLeft, PixelCoordinates bottomLeft, PixelCoordinates middleRight);
}
