/*
 * Checks the price panel's vertical mapping. Listeners must hear only real changes to it, and
 * AutoScaleController must refit it to the visible price range after flings and scrolls, in each
 * scale mode, until it is disposed. Each test starts an AppRun and builds a PanelContext on the
 * chart context the run provides. Panel state is changed through run.OnUI before asserting on the
 * mapping. Rounded trims the mapping to nine decimals so division noise does not break equality.
 */
using Mobile.AlgoModel.Chart;
using Mobile.ViewModels.Chart;
using Mobile.ViewModels.Chart.Context;
using Mobile.ViewModels.Chart.Context.ViewPort;
using Mobile.ViewModels.Chart.Controllers;
using Mobile.ViewModels.Chart.Panels;
using Mobile.ViewModels.Chart.Services;
using Xunit;

namespace Mobile.Tests.Chart;

public class PanelTests
{
    [Fact]
    public async Task ListenersAreToldOnceWhenTheMappingChanges()
    {
        using var run = new AppRun();
        await run.App.Start();
        var panel = new PanelContext("price", run.Get<IChartContext>(), null, new PriceFormattingService());
        var listener = new CountingListener();

        var calls = await run.OnUI(() =>
        {
            // Registers the counting listener before any assignment, so every raised change is
            // counted.
            panel.PriceTransformationChangedEvent.AddListener(listener, true);
            panel.YTransformation = new YTransformation(0.001, 1.2);
            var first = panel.YTransformation;
            // Assigning an equal mapping again must neither replace the stored instance nor
            // notify. Only the first and third assignments count, which gives 2 calls and kept as
            // true.
            panel.YTransformation = new YTransformation(0.001, 1.2);
            var kept = ReferenceEquals(first, panel.YTransformation);
            panel.YTransformation = new YTransformation(0.002, 1.2);
            return (listener.Calls, kept);
        });

        Assert.Equal((2, true), calls);
    }

    [Fact]
    public async Task AutoScaleFollowsFlingsScrollsOfOtherPanelsAndFreeMovement()
    {
        using var run = new AppRun();
        await run.App.Start();
        var chart = run.Get<IChartContext>();
        var panelContext = new PanelContext("price", chart, null, new PriceFormattingService());
        // With 400 passed in and a range of 1.0 to 1.2, the expected mapping is 0.2 / 400 = 0.0005
        // per pixel, with 1.2 on top. The later checks follow the same arithmetic.
        var panel = new PanelViewModel(panelContext, 400) { VisiblePriceRange = (1.0, 1.2) };
        var controller = await run.OnUI(() => new AutoScaleController(panel));
        Assert.Equal(new YTransformation(0.0005, 1.2), Rounded(panelContext.YTransformation));

        panel.VisiblePriceRange = (1.1, 1.3);
        // The refit after a fling is waited for rather than asserted at once, since it may land
        // only once the fling ends.
        await run.OnUI(() => chart.FlingEffect.Start(200));
        await run.WaitUntil(() => Rounded(panelContext.YTransformation) == new YTransformation(0.0005, 1.3));

        panel.VisiblePriceRange = (1.2, 1.4);
        // Finishing a fling refits at once, so the assert right after this block needs no waiting.
        await run.OnUI(() =>
        {
            chart.FlingEffect.Start(5000);
            chart.ViewPort.XCoordinate = new ChartXCoordinate(5, 0);
            chart.FlingEffect.Finish();
        });
        Assert.Equal(new YTransformation(0.0005, 1.4), Rounded(panelContext.YTransformation));

        await run.OnUI(() => chart.FlingEffect.Start(1000));
        // Waits past the 1000 fling so the coordinate change below counts as a plain scroll, which
        // refits immediately. The fling is then finished to leave a clean state.
        await Task.Delay(1100);
        panel.VisiblePriceRange = (1.1, 1.3);
        await run.OnUI(() => chart.ViewPort.XCoordinate = new ChartXCoordinate(5, 0));
        Assert.Equal(new YTransformation(0.0005, 1.3), Rounded(panelContext.YTransformation));
        await run.OnUI(chart.FlingEffect.Finish);

        // In AutoForAllPanels mode, a scroll driven from another panel still refits this one: 0.4
        // / 400 = 0.001, with 1.4 on top.
        panel.ScaleMode = ScaleMode.AutoForAllPanels;
        panel.VisiblePriceRange = (1.0, 1.4);
        chart.ScrollState.ScrollingPanelContext = new PanelContext("indicator", chart, null, new PriceFormattingService());
        await run.OnUI(() => chart.ViewPort.XCoordinate = new ChartXCoordinate(6, 0));
        await run.WaitUntil(() => Rounded(panelContext.YTransformation) == new YTransformation(0.001, 1.4));

        // In free movement, moving the view clears the chart's date range instead of refitting.
        panel.ScaleMode = ScaleMode.FreeMovement;
        chart.ChartJsonContext.ChartDateRange = new ChartDateRange(DateTime.Today, DateTime.Today.AddDays(1));
        await run.OnUI(() => chart.ViewPort.XCoordinate = new ChartXCoordinate(7, 0));
        Assert.Null(chart.ChartJsonContext.ChartDateRange);

        // After disposal, neither a fling nor a move touches the panel. The date range survives,
        // and the mapping keeps its last value even though the range changed.
        controller.Dispose();
        chart.ChartJsonContext.ChartDateRange = new ChartDateRange(DateTime.Today, DateTime.Today.AddDays(1));
        panel.VisiblePriceRange = (1.0, 1.1);
        await run.OnUI(() =>
        {
            chart.FlingEffect.Start(0);
            chart.ViewPort.XCoordinate = new ChartXCoordinate(8, 0);
        });
        Assert.NotNull(chart.ChartJsonContext.ChartDateRange);
        Assert.Equal(new YTransformation(0.001, 1.4), Rounded(panelContext.YTransformation));
    }

    /// <summary>
    /// Rounds both components to nine places so mappings computed by division compare equal to the
    /// literal expected values.
    /// </summary>
    private static YTransformation Rounded(IYTransformation transformation) =>
        new(Math.Round(transformation.PixelPrice, 9), Math.Round(transformation.PriceOnTop, 9));

    /// <summary>
    /// Counts change notifications; the count is read back inside the UI callback.
    /// </summary>
    private sealed class CountingListener : IPriceTransformationChangedListener
    {
        public int Calls { get; private set; }

        public void OnYTransformationChanged() => Calls++;
    }
}
