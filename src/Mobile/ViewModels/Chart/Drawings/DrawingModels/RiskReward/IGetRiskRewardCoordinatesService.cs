using Mobile.Domain.Geometry;
using Mobile.ViewModels.Chart.Drawings.Shapes;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;

public interface IGetRiskRewardCoordinatesService
{
    /// <summary>
    /// The drawing's four points after the shape is dragged to the coordinates; null when the
    /// shape is not one of the drawing's.
    /// </summary>
    RiskRewardCoords? GetCoords(IRiskRewardRenderingModel riskRewardModel, IShape shape, PixelCoordinates newCoordinates);
}
