/*
 * Mutable value holding the four pixel anchors of a risk/reward shape: top, middle and bottom on
 * the left edge, and middle on the right.
 */
using System.Diagnostics.CodeAnalysis;
using Mobile.Domain.Geometry;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;

public record struct RiskRewardCoords(
    PixelCoordinates TopLeft,
    PixelCoordinates MiddleLeft,
    PixelCoordinates BottomLeft,
    PixelCoordinates MiddleRight)
{
    public PixelCoordinates TopLeft { get; set; } = TopLeft;
    public PixelCoordinates MiddleLeft { get; set; } = MiddleLeft;
    public PixelCoordinates BottomLeft { get; set; } = BottomLeft;
    public PixelCoordinates MiddleRight { get; set; } = MiddleRight;
}
