using Mobile.Domain.Geometry;
using Core.Container;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;

/// <summary>
/// The field order of this record is the order used by the positional construction below.
/// Reordering fields silently swaps points.
/// </summary>
public record struct FullRectangleCoordinates(PixelCoordinates TopLeft, PixelCoordinates MiddleLeft, PixelCoordinates BottomLeft, PixelCoordinates BottomMiddle, PixelCoordinates BottomRight, PixelCoordinates MiddleRight, PixelCoordinates TopRight, PixelCoordinates TopMiddle, PixelCoordinates Center, PixelCoordinates StartMoveLeft, PixelCoordinates StartMoveRight);

[Export(InstanceKind.Single, typeof(IFullRectangleCoordinatesFactory))]
public class FullRectangleCoordinatesFactory : IFullRectangleCoordinatesFactory
{
     /// <summary>
     /// Only the left-hand points and the middle-right point are supplied. The right corners borrow
     /// middleRight's X and the top or bottom Y of the left corners.
     /// </summary>
     public FullRectangleCoordinates CreateFromRiskRewardCoords(PixelCoordinates topLeft, PixelCoordinates middleLeft, PixelCoordinates bottomLeft, PixelCoordinates middleRight, PixelCoordinates startMoveLeft)
     {
          var tLc = topLeft;
          var bLc = bottomLeft;
          var bRc = new PixelCoordinates(middleRight.X, bottomLeft.Y);
          var tRc = new PixelCoordinates(middleRight.X, topLeft.Y);
          var mLc = middleLeft;
          var bMc = (bLc + bRc) / 2;
          var mRc = middleRight;
          var tMc = (tRc + tLc) / 2;
          // The centre is the midpoint of the two middle points, not of the corners. It matches
          // the box centre only when the middle points sit halfway between top and bottom.
          var cc = (mLc + mRc) / 2;
          // Both start-move points share startMoveLeft's Y and are pinned to the left and right
          // edges.
          var startMoveLeftc = new PixelCoordinates(middleLeft.X, startMoveLeft.Y);
          var startMoveRightc = new PixelCoordinates(middleRight.X, startMoveLeft.Y);

          return new(
               tLc,
               mLc,
               bLc,
               bMc,
               bRc,
               mRc,
               tRc,
               tMc,
               cc,
               startMoveLeftc, 
               startMoveRightc); 
     }
}
