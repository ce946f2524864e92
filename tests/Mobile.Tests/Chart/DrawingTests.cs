/*
 * Exercises the risk-reward drawing services and the text drawing factory on an unstarted app,
 * except for placement, which needs a started app. Most cases use the model from CreateModel, with
 * A (100,100), A1 (100,200), B (100,300) and C1 (300,200). The expected values show how each
 * handle or validation rule moves those four points.
 */
using Core.Tools.System;
using Mobile.Domain.Drawings;
using Mobile.Domain.Geometry;
using Mobile.Domain.Symbols;
using Mobile.ViewModels.Chart;
using Mobile.ViewModels.Chart.Context;
using Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;
using Mobile.ViewModels.Chart.Drawings.DrawingModels.Text;
using Mobile.ViewModels.Chart.Drawings.Shapes;
using Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;
using Mobile.ViewModels.Chart.Geometry;
using Mobile.ViewModels.Chart.Services;
using Xunit;

namespace Mobile.Tests.Chart;

public class DrawingTests
{
    /// <summary>
    /// The colour, line width 2 and font size 14 reappear in the text frame asserts.
    /// </summary>
    private static readonly DrawingStyle Style = new(Argb.From(255, 10, 20, 30), 2, 14);

    [Fact]
    public void EachHandleHasItsDragRule()
    {
        using var run = new AppRun();
        var model = CreateModel(run, null);
        var coords = run.Get<IGetRiskRewardCoordinatesService>();
        RiskRewardCoords Drag(IShape shape, double x, double y) => coords.GetCoords(model, shape, new(x, y)).Value;
        // The arguments are the x and y of A, A1, B and C1, in that order.
        RiskRewardCoords Expected(double ax, double ay, double a1x, double a1y, double bx, double by, double c1x, double c1y) =>
            new(new(ax, ay), new(a1x, a1y), new(bx, by), new(c1x, c1y));

        // The O dot and the frame translate the whole figure. Dragging to (210,190) shifts every
        // point by (+10,-10).
        Assert.Equal(Expected(110, 90, 110, 190, 110, 290, 310, 190), Drag(model.ODotShape, 210, 190));
        Assert.Equal(Expected(110, 90, 110, 190, 110, 290, 310, 190), Drag(model.RectangleFrameShape, 210, 190));
        // The A dot moves A freely. A1 and B take its x, and C1 stays put.
        Assert.Equal(Expected(90, 80, 90, 200, 90, 300, 300, 200), Drag(model.ADotShape, 90, 80));
        // A1 sets the left x for all three left points and the y that A1 shares with C1.
        Assert.Equal(Expected(90, 100, 90, 210, 90, 300, 300, 210), Drag(model.A1DotShape, 90, 210));
        // B moves freely, and the left points take its x.
        Assert.Equal(Expected(90, 100, 90, 200, 90, 320, 300, 200), Drag(model.BDotShape, 90, 320));
        // B1 is vertical only. Its x of 200 is ignored, and only B's y becomes 330.
        Assert.Equal(Expected(100, 100, 100, 200, 100, 330, 300, 200), Drag(model.B1DotShape, 200, 330));
        // The C corner combines B's y (330) with C1's x (320).
        Assert.Equal(Expected(100, 100, 100, 200, 100, 330, 320, 200), Drag(model.CDotShape, 320, 330));
        // C1 moves itself and carries A1's y with it (210).
        Assert.Equal(Expected(100, 100, 100, 210, 100, 300, 320, 210), Drag(model.C1DotShape, 320, 210));
        // The D corner combines A's y (90) with C1's x (310).
        Assert.Equal(Expected(100, 90, 100, 200, 100, 300, 310, 200), Drag(model.DDotShape, 310, 90));
        // D1 is vertical only and changes A's y alone.
        Assert.Equal(Expected(100, 80, 100, 200, 100, 300, 300, 200), Drag(model.D1DotShape, 200, 80));
        // A shape that belongs to no handle of the model gives no coordinates.
        Assert.Null(coords.GetCoords(model, new DotShape(new(0, 0), ShapeMovingInteractionKind.MoveVertically, null), new(1, 1)));
    }

    [Fact]
    public void ValidationKeepsTheRatioTheMinimumStepAndUncrossedMiddles()
    {
        using var run = new AppRun();
        var validation = run.Get<IRiskRewardCoordinatesValidationService>();
        var free = CreateModel(run, null);

        // A at y 195 is only 5 px above A1, so it is pushed back to 190, 10 px above A1.
        Assert.Equal((new PixelCoordinates(100, 190), new PixelCoordinates(100, 200), new PixelCoordinates(100, 300), new PixelCoordinates(300, 200)),
            validation.GetValidCoordinates(free, new(100, 195), new(100, 200), new(100, 300), new(300, 200)));
        // The left points at x 350 would pass C1's x of 300, so they are clamped to 300.
        Assert.Equal((new PixelCoordinates(300, 100), new PixelCoordinates(300, 200), new PixelCoordinates(300, 300), new PixelCoordinates(300, 200)),
            validation.GetValidCoordinates(free, new(350, 100), new(350, 200), new(350, 300), new(300, 200)));
        // With ratio 2, A to A1 must be twice A1 to B. B is 60 below A1, so A goes to 200 - 120 =
        // 80.
        Assert.Equal((new PixelCoordinates(100, 80), new PixelCoordinates(100, 200), new PixelCoordinates(100, 260), new PixelCoordinates(300, 200)),
            validation.GetValidCoordinates(CreateModel(run, 2), new(100, 100), new(100, 200), new(100, 260), new(300, 200)));
    }

    [Fact]
    public async Task NewDrawingIsPlacedFromTheScreenAndAStoredOneFromItsPrices()
    {
        using var run = new AppRun();
        await run.App.Start();
        var service = run.Get<IRiskRewardCreateRenderingModelService>();
        var chart = run.Get<IChartContext>();
        var panel = new PanelContext("price", chart, null, new PriceFormattingService());
        // The transformation is set through the UI dispatcher before the UI-thread provider is
        // built on the panel.
        await run.OnUI(() => panel.YTransformation = new YTransformation(0.001, 1.2));
        var provider = new UIThreadTransformationsProvider(panel);

        var placed = service.CreateRenderingModel(Drawing(null, true), new Bounds(400, 800), provider);
        // A new drawing ignores its prices. In bounds 400 by 800 it lands at x 100 and 300, and at
        // y 200, 400 and 600.
        Assert.Equal((new PixelCoordinates(100, 200), new PixelCoordinates(100, 400), new PixelCoordinates(100, 600), new PixelCoordinates(300, 400)),
            (placed.ADotShape.PixelCoordinates, placed.A1DotShape.PixelCoordinates, placed.BDotShape.PixelCoordinates, placed.C1DotShape.PixelCoordinates));

        var start = chart.ViewPort.StartTime;
        // A stored drawing is placed from its prices and times.
        var stored = service.CreateRenderingModel(Drawing(null, false, start.AddMinutes(5), start.AddMinutes(25)), new Bounds(400, 800), provider);
        // Price 1.1 lands at y 100 and price 1.0 at y 200, which is (1.2 - price) / 0.001. Times 5
        // and 25 minutes after the view port start land at x 50 and 250.
        Assert.Equal(new PixelCoordinates(50, 100), Round(stored.ADotShape.PixelCoordinates));
        Assert.Equal(new PixelCoordinates(250, 200), Round(stored.C1DotShape.PixelCoordinates));
    }

    [Fact]
    public void SizeStepsAreClampedAtTheConstraints()
    {
        using var run = new AppRun();
        var steps = run.Get<IRiskRewardGetStepsForValidSizeService>();
        var constraints = new SizeConstraints(0.5m, 2m);

        // Sizes are clamped into [0.5, 2], so 5 gives 2 and 0.1 gives 0.5. With null constraints,
        // 7 is returned unchanged.
        Assert.Equal((2m, 0.5m, 1m, 7m), (steps.GetValidSize(5, constraints), steps.GetValidSize(0.1m, constraints), steps.GetValidSize(1, constraints), steps.GetValidSize(7, null)));
        // Only the first argument differs across these three calls, and it gives 0.01, 0.0001 and
        // 0.0005.
        Assert.Equal(0.01m, steps.GetPriceDifferenceForStep(5, 0.01m, 0.0001m, 50, 0.1m, 1, 100000, constraints));
        Assert.Equal(0.0001m, steps.GetPriceDifferenceForStep(20, 0.01m, 0.0001m, 50, 0.1m, 1, 100000, constraints));
        Assert.Equal(0.0005m, steps.GetPriceDifferenceForStep(10, 0.01m, 0.0001m, 50, 0.1m, 1, 100000, constraints));
    }

    [Fact]
    public void TextFrameAndNinePointsComeFromTwoCorners()
    {
        using var run = new AppRun();
        var model = run.Get<ITextRenderingModelFactory>().Create(new UIThreadText("t1", Style, "Note"), new(10, 20), new(110, 80));

        // Corners (10,20) and (110,80) give four corners, four edge midpoints at x 60 or y 50, and
        // the centre (60,50).
        Assert.Equal(new[] { (10d, 20d), (10, 50), (10, 80), (60, 80), (110, 80), (110, 50), (110, 20), (60, 20), (60, 50) },
            new[] { model.AShape, model.AbShape, model.BShape, model.BcShape, model.CShape, model.CdShape, model.DShape, model.AdShape, model.AcShape }
                .Select(shape => (shape.PixelCoordinates.X, shape.PixelCoordinates.Y)));
        // The left-edge middle is anchored horizontally only, the top-edge middle vertically only,
        // and the centre has no anchor.
        Assert.Equal((AnchorKind.OnlyHorizontal, AnchorKind.OnlyVertical, (AnchorKind?)null), (model.AbShape.AnchorKind.Value, model.AdShape.AnchorKind.Value, model.AcShape.AnchorKind));
        Assert.Equal(ShapeMovingInteractionKind.MoveVertically, model.BcShape.MovingInteractionKind);
        // The frame takes its id and text from the drawing, and its width and font size from
        // Style.
        Assert.Equal(("t1", new PixelCoordinates(60, 50), 2d, "Note", 14d),
            (model.DrawingId, model.FrameShape.CenterPixelCoordinates, model.FrameShape.LineParameters.Width, model.FrameShape.TextParameters.Text, model.FrameShape.TextParameters.FontSize));
    }

    private static IRiskRewardRenderingModel CreateModel(AppRun run, decimal? ratio)
    {
        // A null ratio gives a free model, and a value fixes the ratio that validation keeps.
        return run.Get<IRiskRewardRenderingModelFactory>().Create(Drawing(ratio, false), new(100, 100), new(100, 200), new(100, 300), new(300, 200));
    }

    private static UIThreadRiskReward Drawing(decimal? ratio, bool isNew, DateTime left = default, DateTime right = default)
    {
        // A, A1 and B sit at the left time with prices 1.1, 1.0 and 0.9. C1 sits at the right time
        // with price 1.0.
        return new UIThreadRiskReward("rr1", Style, isNew, new(left, 1.1), new(left, 1.0), new(left, 0.9), new(right, 1.0), ratio);
    }

    /// <summary>
    /// Placement goes through floating-point transformations, so points are rounded to 6 decimals
    /// before comparison.
    /// </summary>
    private static PixelCoordinates Round(PixelCoordinates point) => new(Math.Round(point.X, 6), Math.Round(point.Y, 6));

    private sealed record SizeConstraints(decimal Min, decimal Max) : ISizeConstraints;
}
