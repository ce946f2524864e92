/*
 * Completes a risk-reward rectangle's handle points from five known ones. Missing corners combine
 * the right edge's X with the top or bottom Y, midpoints average two points, and the move-start
 * point is projected onto both side edges at its own height.
 */
using Mobile.Domain.Geometry;
using Core.Container;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;

/// <summary>
/// Eleven handle points of the rectangle, in the order the factory fills them.
/// </summary>
public record struct FullRectangleCoordinates(PixelCoordinates TopLeft, PixelCoordinates MiddleLeft, PixelCoordinates BottomLeft, PixelCoordinates BottomMiddle, PixelCoordinates BottomRight, PixelCoordinates MiddleRight, PixelCoordinates TopRight, PixelCoordinates TopMiddle, PixelCoordinates Center, PixelCoordinates StartMoveLeft, PixelCoordinates StartMoveRight);

[Export(InstanceKind.Single, typeof(IFullRectangleCoordinatesFactory))]
public class FullRectangleCoordinatesFactory : IFullRectangleCoordinatesFactory
{
     public FullRectangleCoordinates CreateFromRiskRewardCoords(PixelCoordinates topLeft, PixelCoordinates middleLeft, PixelCoordinates bottomLeft, PixelCoordinates middleRight, PixelCoordinates startMoveLeft)
     {
          // Corners come from middleRight's X with the bottom or top Y, e.g. bottomLeft (10,80),
          // middleRight (50,50) gives (50,80).
          var bottomRight = new PixelCoordinates(middleRight.X, bottomLeft.Y);
          var topRight = new PixelCoordinates(middleRight.X, topLeft.Y);
          var bottomMiddle = (bottomLeft + bottomRight) / 2;
          var topMiddle = (topRight + topLeft) / 2;
          // The center halves the two side midpoints rather than the corners.
          var center = (middleLeft + middleRight) / 2;
          // Only startMoveLeft's Y is kept; X snaps to the left and right edges.
          var startMoveLeftOnEdge = new PixelCoordinates(middleLeft.X, startMoveLeft.Y);
          var startMoveRightOnEdge = new PixelCoordinates(middleRight.X, startMoveLeft.Y);

          return new(
               topLeft,
               middleLeft,
               bottomLeft,
               bottomMiddle,
               bottomRight,
               middleRight,
               topRight,
               topMiddle,
               center,
               startMoveLeftOnEdge, 
               startMoveRightOnEdge); 
     }
}
