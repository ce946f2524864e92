/*
 * Builds the period sheet for a chart whose period context starts at M5. It checks the order of
 * the favourites and the footer's place, then clicks items. A click must update the period, the
 * plot type, the open sheet and navigation.
 */
using Mobile.AlgoModel.Chart;
using Mobile.Domain.Chart;
using Mobile.Domain.ChartFrames;
using Mobile.Domain.TrendBars;
using Mobile.ViewModels.Chart.FullScreenChart.Sheet;
using Mobile.ViewModels.Chart.Settings.Period;
using Mobile.ViewModels.Services.Navigation;
using Core.Tools.Threading.Dispatcher;
using Xunit;

namespace Mobile.Tests.Chart;

public class ChartPeriodSheetTests
{
    [Fact]
    public async Task FavouritesAreSortedAndAClickAppliesThePeriod()
    {
        using var run = new AppRun();
        await run.App.Start();
        var chart = run.Get<IThreadSafeChartContext>();
        var period = new ChartFramePeriodContext(run.Get<IMainThreadDispatcher>(), new StandardTimeFramePeriod(TimeFrame.M5));
        var sheet = await run.OnUI(() => run.Get<IChartFramePeriodSheetViewModelFactory>().Create(chart, period, new ChartJsonContext()));
        var items = await run.OnUI(() => sheet.Items.ToArray());
        var favourites = items.OfType<IFavoriteChartFramePeriodViewModel>().ToArray();

        // Favourites come in this fixed order, and the footer is always the last item after them.
        Assert.Equal(new[] { "m1", "m5", "h1", "t100", "Re10", "Ra10", "HA m15" }, favourites.Select(item => item.Title));
        Assert.IsAssignableFrom<IChartFramePeriodFooterViewModel>(items[^1]);
        // The favourite matching the context's M5 period, at index 1, is preselected.
        Assert.Same(favourites[1], sheet.SelectedItem);

        // The sheet is set as the open sheet so the click's closing of it can be observed.
        chart.SelectedSheetContext.SetValue(sheet);
        await run.OnUI(() => favourites[6].ClickCommand.Execute(null));
        // The Heikin Ashi favourite changes both the period and the plot type, and it closes the
        // sheet.
        Assert.Equal((new HeikinAshiTimeFramePeriod(TimeFrame.M15), ChartPlotType.HeikinAshi, null),
            (period.ChartFramePeriod, chart.ChartPlotTypeContext.Value, chart.SelectedSheetContext.Value));

        chart.ChartPlotTypeContext.SetValue(ChartPlotType.Candlestick);
        await run.OnUI(() => favourites[0].ClickCommand.Execute(null));
        // A standard period leaves the plot type already chosen, here Candlestick, unchanged.
        Assert.Equal((new StandardTimeFramePeriod(TimeFrame.M1), ChartPlotType.Candlestick), (period.ChartFramePeriod, chart.ChartPlotTypeContext.Value));

        // The previous click cleared the open sheet, so it is set again before the footer is
        // clicked.
        chart.SelectedSheetContext.SetValue(sheet);
        await run.OnUI(() => ((IChartFramePeriodFooterViewModel)items[^1]).ClickCommand.Execute(null));
        // The footer opens the tabbed period selector as the only open view model and closes the
        // sheet.
        Assert.IsAssignableFrom<IPeriodSelectorTabbedViewModel>(run.Get<INavigationService>().OpenViewModels.Single());
        Assert.Null(chart.SelectedSheetContext.Value);
    }
}
