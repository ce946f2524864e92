/*
 * Builds full rectangle coordinates for a risk-reward drawing from its left, middle-right and
 * move-start pixel points.
 */
using Mobile.Domain.Geometry;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;

public interface IFullRectangleCoordinatesFactory
{
    FullRectangleCoordinates CreateFromRiskRewardCoords(PixelCoordinates topLeft, PixelCoordinates middleLeft,
        PixelCoordinates bottomLeft, PixelCoordinates middleRight, PixelCoordinates startMoveLeft);
}
