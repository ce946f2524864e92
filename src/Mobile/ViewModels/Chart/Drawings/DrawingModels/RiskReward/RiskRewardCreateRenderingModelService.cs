/*
 * Builds the rendering model for a risk/reward drawing through the injected factory. A new drawing
 * gets default anchors laid out from the screen bounds. An existing one has its four stored chart
 * points converted to pixels by the UI-thread transformations provider. Either way the factory
 * receives top-left, middle-left, bottom-left and middle-right in that order.
 */
using Core.Container;
using Mobile.Domain.Geometry;
using Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;
using Mobile.ViewModels.Chart.Geometry;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;

[Export(InstanceKind.Single, typeof(IRiskRewardCreateRenderingModelService))]
public class RiskRewardCreateRenderingModelService: IRiskRewardCreateRenderingModelService
{
    private readonly IRiskRewardRenderingModelFactory _riskRewardRenderingModelFactory;

    public RiskRewardCreateRenderingModelService(IRiskRewardRenderingModelFactory riskRewardRenderingModelFactory)
    {
        _riskRewardRenderingModelFactory = riskRewardRenderingModelFactory;
    }

    public IRiskRewardRenderingModel CreateRenderingModel(IUIThreadRiskReward riskRewardDrawing, Bounds screenBounds,
        IUIThreadTransformationsProvider uiThreadTransformationsProvider)
    {
        if (riskRewardDrawing.IsNewDrawing)
        {
            // The default layout uses quarters of the screen. On 800x400, height 100 and width 200
            // give top-left (200,100), middle-left (200,200), bottom-left (200,300) and
            // middle-right (600,200).
            var height = screenBounds.Height / 4;
            var width = screenBounds.Width / 4;
            var bottomY = screenBounds.Height - height;
            var middleY = screenBounds.Height - height * 2;
            
            var topLeft = new PixelCoordinates(width, height);
            var middleLeft = new PixelCoordinates(width, middleY);
            var bottomLeft = new PixelCoordinates(width, bottomY);
            var middleRight = new PixelCoordinates(screenBounds.Width - width, middleY);

            return _riskRewardRenderingModelFactory.Create(riskRewardDrawing, topLeft, middleLeft, bottomLeft, middleRight);
        }

        // APoint, BPoint, CPoint and DPoint map in that order to the top, middle-left, bottom and
        // middle-right anchors.
        var riskRewardALine = uiThreadTransformationsProvider.GetPixelCoordinates(riskRewardDrawing.APoint);
        var riskRewardA1Line = uiThreadTransformationsProvider.GetPixelCoordinates(riskRewardDrawing.BPoint);
        var riskRewardBLine = uiThreadTransformationsProvider.GetPixelCoordinates(riskRewardDrawing.CPoint);
        var riskRewardC1Line = uiThreadTransformationsProvider.GetPixelCoordinates(riskRewardDrawing.DPoint);

        return _riskRewardRenderingModelFactory.Create(riskRewardDrawing, riskRewardALine, riskRewardA1Line,
            riskRewardBLine,
            riskRewardC1Line);
    }

    /// <summary>
    /// Skips the new-or-existing decision and passes the given pixel anchors straight to the
    /// factory.
    /// </summary>
    public IRiskRewardRenderingModel Create(IUIThreadRiskReward drawing, PixelCoordinates topLeft,
        PixelCoordinates middleLeft, PixelCoordinates bottomLeft, PixelCoordinates middleRight) =>
        _riskRewardRenderingModelFactory.Create(drawing, topLeft, middleLeft, bottomLeft, middleRight);
}
