/*
 * Builds risk-reward rendering models in two ways: from a UI-thread drawing with screen bounds and
 * transformations, or from the drawing plus explicit pixel points.
 */
using Mobile.Domain.Geometry;
using Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;
using Mobile.ViewModels.Chart.Geometry;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;

public interface IRiskRewardCreateRenderingModelService
{
    IRiskRewardRenderingModel CreateRenderingModel(IUIThreadRiskReward riskRewardDrawing, Bounds screenBounds,
        IUIThreadTransformationsProvider uiThreadTransformationsProvider);

    IRiskRewardRenderingModel Create(IUIThreadRiskReward drawing, PixelCoordinates topLeft, PixelCoordinates middleLeft,
        PixelCoordinates bottomLeft, PixelCoordinates middleRight);
}
