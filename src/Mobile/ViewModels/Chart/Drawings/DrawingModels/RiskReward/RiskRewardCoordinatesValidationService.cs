/*
 * Corrects the four dragged anchor points of a risk/reward shape before it is redrawn. Each
 * proposed value is compared with the rendering model's current dots (ADotShape, A1DotShape,
 * BDotShape, C1DotShape) to find which anchors moved. X is settled first. Y is then kept at the
 * model's top/bottom ratio when one is set. If top, middle and bottom Y are still not at least
 * MinStepFromMiddleLine apart, with top smallest, the moved values are clamped instead.
 */
using System.Runtime.CompilerServices;
using Core.Container;
using Mobile.Domain.Geometry;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;

[Export(InstanceKind.Single, typeof(IRiskRewardCoordinatesValidationService))]
public class RiskRewardCoordinatesValidationService : IRiskRewardCoordinatesValidationService
{
    public (PixelCoordinates topLeft, PixelCoordinates bottomLeft, PixelCoordinates topRight, PixelCoordinates bottomRight)
        GetValidCoordinates(IRiskRewardRenderingModel riskRewardRenderingModel, PixelCoordinates topLeft,
            PixelCoordinates middleLeft, PixelCoordinates bottomLeft,
            PixelCoordinates middleRight)
    {
        // The left X may not pass the right X, and only when it does are the dots consulted to
        // decide which side wins.
        var (minorX, majorX) =
            middleLeft.X <= middleRight.X ? (middleLeft.X, middleRight.X) : GetXValues(riskRewardRenderingModel, middleLeft, middleRight);
        var (tempTopY, tempMiddleY, tempBottomY) = (topLeft.Y, middleLeft.Y, bottomLeft.Y);

        // With no ratio, the Y values go straight to the spacing check.
        var ratio = (double?)riskRewardRenderingModel.TopBottomRatio;
        if (ratio.HasValue)
        {
            (tempTopY, tempMiddleY, tempBottomY) =
                GetYValuesUsingRatio(riskRewardRenderingModel, ratio.Value, tempTopY, tempMiddleY, tempBottomY);
        }

        var minStepFromMiddleLine = riskRewardRenderingModel.MinStepFromMiddleLine;
        // Requires top <= middle - step and bottom >= middle + step. If the ratio result breaks
        // this, it is discarded and the original inputs are clamped instead.
        if (tempTopY > tempMiddleY - minStepFromMiddleLine || tempMiddleY + minStepFromMiddleLine > tempBottomY)
        {
            (tempTopY, tempMiddleY, tempBottomY) =
                GetYValues(riskRewardRenderingModel, topLeft.Y, middleLeft.Y, bottomLeft.Y);
        }

        // Returned in order: top-left, middle-left and bottom-left at the left X, then
        // middle-right at the right X and the middle Y.
        return (new PixelCoordinates(minorX, tempTopY), new PixelCoordinates(minorX, tempMiddleY),
            new PixelCoordinates(minorX, tempBottomY), new PixelCoordinates(majorX, tempMiddleY));
    }

    private static (double topY, double middleY, double bottomY) GetYValuesUsingRatio(
        IRiskRewardRenderingModel riskRewardRenderingModel, double ratio, double topY, double middleY, double bottomY)
    {
        // Exact equality with the current dots marks which anchors moved.
        var topYChanged = topY != riskRewardRenderingModel.ADotShape.PixelCoordinates.Y;
        var middleYChanged = middleY != riskRewardRenderingModel.A1DotShape.PixelCoordinates.Y;
        var bottomYChanged = bottomY != riskRewardRenderingModel.BDotShape.PixelCoordinates.Y;

        // When all three moved, the values pass through unchanged. Any combination of two moves
        // also falls through unchanged.
        if (middleYChanged && topYChanged && bottomYChanged)
        {
            return (topY, middleY, bottomY);
        }

        // Moving only the middle would alter the ratio, so the middle is reset to the current A1
        // Y.
        if (middleYChanged && !topYChanged && !bottomYChanged)
        {
            middleY = riskRewardRenderingModel.A1DotShape.PixelCoordinates.Y;
            return (topY, middleY, bottomY);
        }

        if (!middleYChanged && topYChanged && !bottomYChanged)
        {
            // Bottom follows so that middle-to-bottom equals top-to-middle divided by ratio: top
            // 100, middle 200 and ratio 2 give diff -100 and bottom 250.
            var diffTopMiddle = topY - middleY;
            bottomY = middleY - (diffTopMiddle / ratio);
        }

        if (!middleYChanged && !topYChanged && bottomYChanged)
        {
            // Mirror case: middle 200, bottom 250 and ratio 2 give diff -50 and top 200 - 100 =
            // 100.
            var diffMiddleBottom = middleY - bottomY;
            topY = middleY + (diffMiddleBottom * ratio);
        }

        return (topY, middleY, bottomY);
    }

    private static (double minorX, double majorX)
        GetXValues(IRiskRewardRenderingModel riskRewardRenderingModel, PixelCoordinates middleLeft,
            PixelCoordinates middleRight)
    {
        var a1DotShapeChanged = middleLeft.X != riskRewardRenderingModel.A1DotShape.PixelCoordinates.X;
        var c1DotShapeChanged = middleRight.X != riskRewardRenderingModel.C1DotShape.PixelCoordinates.X;

        // Reached only when left X exceeds right X. If just the left anchor moved, both X snap to
        // the right one, and vice versa, giving zero width.
        if (a1DotShapeChanged && !c1DotShapeChanged && middleLeft.X > middleRight.X)
        {
            return (middleRight.X, middleRight.X);
        }

        if (!a1DotShapeChanged && c1DotShapeChanged && middleLeft.X > middleRight.X)
        {
            return (middleLeft.X, middleLeft.X);
        }

        // If both or neither moved, the current A1 and C1 X are kept.
        return (riskRewardRenderingModel.A1DotShape.PixelCoordinates.X,
            riskRewardRenderingModel.C1DotShape.PixelCoordinates.X);
    }

    private (double topLeft, double middleLeft, double bottomLeft) GetYValues(
        IRiskRewardRenderingModel riskRewardRenderingModel, double topLeft, double middleLeft,
        double bottomLeft)
    {
        // Starts from the current dot Ys, so unmoved anchors stay put.
        var result = (riskRewardRenderingModel.ADotShape.PixelCoordinates.Y,
            riskRewardRenderingModel.A1DotShape.PixelCoordinates.Y,
            riskRewardRenderingModel.BDotShape.PixelCoordinates.Y);

        var topYChanged = topLeft != riskRewardRenderingModel.ADotShape.PixelCoordinates.Y;
        var middleYChanged = middleLeft != riskRewardRenderingModel.A1DotShape.PixelCoordinates.Y;
        var bottomYChanged = bottomLeft != riskRewardRenderingModel.BDotShape.PixelCoordinates.Y;

        var minStepFromMiddleLine = riskRewardRenderingModel.MinStepFromMiddleLine;
        // Each moved value is clamped against the other proposed values, not the current dots.
        // With step 10, top 195 and middle 200, top becomes 190. The middle value is checked
        // against the top before the bottom.
        if (topYChanged)
        {
            result.Item1 = topLeft > middleLeft - minStepFromMiddleLine
                ? middleLeft - minStepFromMiddleLine
                : topLeft;
        }

        if (middleYChanged)
        {
            result.Item2 = middleLeft < topLeft + minStepFromMiddleLine
                ? topLeft + minStepFromMiddleLine
                : middleLeft > bottomLeft - minStepFromMiddleLine
                    ? bottomLeft - minStepFromMiddleLine
                    : middleLeft;
        }

        if (bottomYChanged)
        {
            result.Item3 = bottomLeft < middleLeft + minStepFromMiddleLine
                ? middleLeft + minStepFromMiddleLine
                : bottomLeft;
        }

        return result;
    }
}
