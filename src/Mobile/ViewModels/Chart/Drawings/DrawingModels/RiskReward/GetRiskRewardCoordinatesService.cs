/*
 * Turns a drag of one handle of a risk/reward drawing into new pixel positions for its four
 * defining points: A, A1, B and C1. GetCoords picks a calculation by comparing the dragged shape
 * by reference with each handle on the rendering model, and returns null when no handle matches.
 * Each calculation reads the handles' current pixel positions from the model and returns a new
 * RiskRewardCoords without changing the model, so the caller must apply the result. The O dot and
 * the frame move the whole drawing, and the other dots move one edge, one corner or one shared
 * line.
 */
namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;

using Core.Container;
using Mobile.Domain.Drawings;
using Mobile.Domain.Geometry;
using Mobile.ViewModels.Chart.Drawings.Shapes;

[Export(InstanceKind.Single, typeof(IGetRiskRewardCoordinatesService))]
public class GetRiskRewardCoordinatesService : IGetRiskRewardCoordinatesService
{
    public RiskRewardCoords? GetCoords(
        IRiskRewardRenderingModel riskRewardModel,
        IShape shape,
        PixelCoordinates newCoordinates)
    {
        // Checks run in a fixed order and the first matching handle wins; a shape that is none of
        // the ten handles gives null.
        if (shape == riskRewardModel.ODotShape)
        {
            return CalculateCenterSelection(riskRewardModel, newCoordinates);
        }

        if (shape == riskRewardModel.RectangleFrameShape)
        {
            return CalculateFrameSelection(riskRewardModel, newCoordinates);
        }

        if (shape == riskRewardModel.ADotShape)
        {
            return CalculateLeftTopSelection(riskRewardModel, newCoordinates);
        }

        if (shape == riskRewardModel.A1DotShape)
        {
            return CalculateLeftMiddleSelection(riskRewardModel, newCoordinates);
        }

        if (shape == riskRewardModel.BDotShape)
        {
            return CalculateLeftBottomSelection(riskRewardModel, newCoordinates);
        }

        if (shape == riskRewardModel.B1DotShape)
        {
            return CalculateMiddleBottomSelection(riskRewardModel, newCoordinates);
        }

        if (shape == riskRewardModel.CDotShape)
        {
            return CalculateRightBottomSelection(riskRewardModel, newCoordinates);
        }

        if (shape == riskRewardModel.C1DotShape)
        {
            return CalculateRightMiddleSelection(riskRewardModel, newCoordinates);
        }

        if (shape == riskRewardModel.DDotShape)
        {
            return CalculateRightTopSelection(riskRewardModel, newCoordinates);
        }

        if (shape == riskRewardModel.D1DotShape)
        {
            return CalculateMiddleTopSelection(riskRewardModel, newCoordinates);
        }

        return null;
    }

    /// <summary>
    /// Moves the whole drawing by adding the offset from the O dot's current position to the drag
    /// point to all four points. For example, O at (100,50) dragged to (110,45) gives an offset of
    /// (10,-5), so A at (80,20) becomes (90,15).
    /// </summary>
    private static RiskRewardCoords CalculateCenterSelection(
        IRiskRewardRenderingModel riskRewardModel,
        PixelCoordinates newCoords)
    {
        var a = riskRewardModel.ADotShape.PixelCoordinates;
        var a1 = riskRewardModel.A1DotShape.PixelCoordinates;
        var c1 = riskRewardModel.C1DotShape.PixelCoordinates;
        var b = riskRewardModel.BDotShape.PixelCoordinates;

        var selectionOffset = newCoords - riskRewardModel.ODotShape.PixelCoordinates;
        var newA = a + selectionOffset;
        var newA1 = a1 + selectionOffset;
        var newB = b + selectionOffset;
        var newC1 = c1 + selectionOffset;

        return new RiskRewardCoords(newA, newA1, newB, newC1);
    }

    /// <summary>
    /// Moves the whole drawing the same way as the O dot, but measures the offset from the frame's
    /// center pixel position, so after the move that center lies at the new coordinates.
    /// </summary>
    private static RiskRewardCoords CalculateFrameSelection(
        IRiskRewardRenderingModel riskRewardModel,
        PixelCoordinates newCoords)
    {
        var a = riskRewardModel.ADotShape.PixelCoordinates;
        var a1 = riskRewardModel.A1DotShape.PixelCoordinates;
        var c1 = riskRewardModel.C1DotShape.PixelCoordinates;
        var b = riskRewardModel.BDotShape.PixelCoordinates;

        var selectionOffset = newCoords
            - riskRewardModel.RectangleFrameShape.CenterPixelCoordinates;
        var newA = a + selectionOffset;
        var newA1 = a1 + selectionOffset;
        var newB = b + selectionOffset;
        var newC1 = c1 + selectionOffset;

        return new RiskRewardCoords(newA, newA1, newB, newC1);
    }

    private static RiskRewardCoords CalculateLeftTopSelection(
        IRiskRewardRenderingModel riskRewardModel,
        PixelCoordinates newCoords)
    {
        var a1DotPixelCoordinates = riskRewardModel.A1DotShape.PixelCoordinates;
        var newA = newCoords;
        // A, A1 and B share the new X, which keeps the left edge vertical; A takes the dragged Y
        // and A1 and B keep their own.
        var newA1 = new PixelCoordinates(newCoords.X, a1DotPixelCoordinates.Y);
        var c1 = riskRewardModel.C1DotShape.PixelCoordinates;
        var b = new PixelCoordinates(newCoords.X, riskRewardModel.BDotShape.PixelCoordinates.Y);

        return new RiskRewardCoords(newA, newA1, b, c1);
    }

    /// <summary>
    /// All three left-side points take the dragged X, and A1 also takes the dragged Y. The fourth
    /// point is built from C1's X and the dragged Y, which keeps A1 and C1 on one horizontal line
    /// while A and B keep their heights.
    /// </summary>
    private static RiskRewardCoords CalculateLeftMiddleSelection(
        IRiskRewardRenderingModel riskRewardModel,
        PixelCoordinates newCoords)
    {
        var aDotPixelCoordinates = riskRewardModel.ADotShape.PixelCoordinates;
        var c1 = riskRewardModel.C1DotShape.PixelCoordinates;
        var a = new PixelCoordinates(newCoords.X, aDotPixelCoordinates.Y);
        var a1 = new PixelCoordinates(newCoords.X, newCoords.Y);
        var b = new PixelCoordinates(newCoords.X, riskRewardModel.BDotShape.PixelCoordinates.Y);
        var c = new PixelCoordinates(c1.X, newCoords.Y);

        return new RiskRewardCoords(a, a1, b, c);
    }

    private static RiskRewardCoords CalculateLeftBottomSelection(
        IRiskRewardRenderingModel riskRewardModel,
        PixelCoordinates newCoords)
    {
        // Works with the offset from B's current position, not the absolute drag point: A and A1
        // take only its X part, B takes all of it, and C1 is unchanged. For B at (80,100) dragged
        // to (70,120), the offset is (-10,20), so A at (80,20) moves to (70,20) and B moves to
        // (70,120).
        var offset = newCoords - riskRewardModel.BDotShape.PixelCoordinates;
        var a = riskRewardModel.ADotShape.PixelCoordinates;
        var a1 = riskRewardModel.A1DotShape.PixelCoordinates;
        var b = riskRewardModel.BDotShape.PixelCoordinates;
        var newC1 = riskRewardModel.C1DotShape.PixelCoordinates;

        var newA = new PixelCoordinates((a + offset).X, a.Y);
        var newA1 = new PixelCoordinates((a1 + offset).X, a1.Y);
        var newB = b + offset;

        return new RiskRewardCoords(newA, newA1, newB, newC1);
    }

    private static RiskRewardCoords CalculateMiddleBottomSelection(
        IRiskRewardRenderingModel riskRewardModel,
        PixelCoordinates newCoords)
    {
        var a = riskRewardModel.ADotShape.PixelCoordinates;
        var a1 = riskRewardModel.A1DotShape.PixelCoordinates;
        var c1 = riskRewardModel.C1DotShape.PixelCoordinates;
        var b = riskRewardModel.BDotShape.PixelCoordinates;

        // Only B's Y changes, to the dragged Y; the drag's X is ignored, so this handle moves
        // vertically only.
        var newA1 = a1;
        var newB = new PixelCoordinates(b.X, newCoords.Y);

        return new RiskRewardCoords(a, newA1, newB, c1);
    }

    private static RiskRewardCoords CalculateRightBottomSelection(
        IRiskRewardRenderingModel riskRewardModel,
        PixelCoordinates newCoords)
    {
        var a = riskRewardModel.ADotShape.PixelCoordinates;
        var a1 = riskRewardModel.A1DotShape.PixelCoordinates;
        var c1 = riskRewardModel.C1DotShape.PixelCoordinates;
        var b = riskRewardModel.BDotShape.PixelCoordinates;

        var newA = a;
        var newA1 = a1;
        // B takes the dragged Y and C1 takes the dragged X, while A and A1 stay where they are.
        var newB = new PixelCoordinates(b.X, newCoords.Y);
        var newC1 = new PixelCoordinates(newCoords.X, c1.Y);

        return new RiskRewardCoords(newA, newA1, newB, newC1);
    }

    private static RiskRewardCoords CalculateRightMiddleSelection(
        IRiskRewardRenderingModel riskRewardModel,
        PixelCoordinates newCoords)
    {
        var a = riskRewardModel.ADotShape.PixelCoordinates;
        var a1 = riskRewardModel.A1DotShape.PixelCoordinates;
        var b = riskRewardModel.BDotShape.PixelCoordinates;

        // C1 moves to the drag point and A1 follows its Y, which keeps the two on one line; A and
        // B keep their positions.
        var newA1 = new PixelCoordinates(a1.X, newCoords.Y);
        var newB = b;
        var newC1 = new PixelCoordinates(newCoords.X, newCoords.Y);

        return new RiskRewardCoords(a, newA1, newB, newC1);
    }

    private static RiskRewardCoords CalculateRightTopSelection(
        IRiskRewardRenderingModel riskRewardModel,
        PixelCoordinates newCoords)
    {
        var aDotPixelCoordinates = riskRewardModel.ADotShape.PixelCoordinates;
        var a1 = riskRewardModel.A1DotShape.PixelCoordinates;
        var b = riskRewardModel.BDotShape.PixelCoordinates;
        var c1 = riskRewardModel.C1DotShape.PixelCoordinates;

        // The change is relative to the D dot: A's Y and C1's X each shift by the drag delta. For
        // D at (200,20) dragged to (210,10), the delta is (10,-10), so A at (80,20) goes to
        // (80,10) and C1 at (200,60) goes to (210,60).
        var delta = newCoords - riskRewardModel.DDotShape.PixelCoordinates;
        var newAX = aDotPixelCoordinates.X;
        var newAY = (riskRewardModel.ADotShape.PixelCoordinates + delta).Y;
        var newA = new PixelCoordinates(newAX, newAY);
        var newA1 = a1;
        var newB = b;
        var newC1 = new PixelCoordinates((c1 + delta).X, c1.Y);

        return new RiskRewardCoords(
            newA,
            newA1,
            newB,
            newC1);
    }

    private static RiskRewardCoords CalculateMiddleTopSelection(
        IRiskRewardRenderingModel riskRewardModel,
        PixelCoordinates newCoords)
    {
        // A keeps its X and takes the dragged Y, and the other points are unchanged.
        var aDotPixelCoordinates = riskRewardModel.ADotShape.PixelCoordinates;
        var a1 = riskRewardModel.A1DotShape.PixelCoordinates;
        var b = riskRewardModel.BDotShape.PixelCoordinates;
        var c1 = riskRewardModel.C1DotShape.PixelCoordinates;

        var newA = new PixelCoordinates(aDotPixelCoordinates.X, newCoords.Y);
        var newA1 = a1;
        var newB = b;
        var newC1 = c1;

        return new RiskRewardCoords(newA, newA1, newB, newC1);
    }
}
