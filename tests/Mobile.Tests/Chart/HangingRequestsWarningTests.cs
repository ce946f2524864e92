/*
 * Checks the chart's hanging-requests warning. It must turn on only when a trendbar request for
 * the chart's symbol is held past the timeout, and turn off once that request is answered. Its
 * dialog must log troubleshooting information only when the positive button is chosen.
 */
using Core.Protobuf.Server;
using Mobile.Domain.TrendBars;
using Mobile.ViewModels.Chart.Symbol;
using Mobile.ViewModels.Chart.Warnings;
using Mobile.ViewModels.Dialogs;
using Xunit;

namespace Mobile.Tests.Chart;

public class HangingRequestsWarningTests
{
    [Fact]
    public async Task WarningShowsWhileTheMainSymbolsTrendbarRequestHangs()
    {
        // The 200 ms timeout lets the 400 ms waits below cover a request that counts as hanging.
        using var run = new AppRun(trendbarRequestTimeout: TimeSpan.FromMilliseconds(200));
        await run.App.Start();
        var provider = await run.OnUI(() => run.Get<Func<string, IChartSymbolProvider>>()("EURUSD"));
        await run.WaitUntil(() => provider.SymbolWrapper.UIThreadSymbol != null);
        var warnings = run.Get<IUIThreadChartHangingRequestsWarningsViewModel>();
        // An empty main-thread call lets main-thread work already queued by the app run before the
        // view model is read.
        await run.OnMain(() => { });
        var warning = warnings.MainThreadViewModel;
        var trendbars = run.Get<ITrendbarRepository>();
        // The server stops answering trendbar requests until Release is called.
        run.Server.HoldBack<ProtoGetTrendbarsReq>();

        // A held request for symbol 2, which is not the chart's EURUSD, raises no warning.
        await run.OnMain(() => trendbars.RequestTrendbars(2, TimeFrame.M1));
        await Task.Delay(400);
        Assert.False(warning.HasHangingRequests);

        await run.OnMain(() => trendbars.RequestTrendbars(1, TimeFrame.M1));
        await Task.Delay(400);
        Assert.True(warning.HasHangingRequests);

        // Once the held requests are answered, the warning must clear.
        run.Server.Release<ProtoGetTrendbarsReq>();
        await run.WaitUntil(() => !warning.HasHangingRequests);
    }

    [Fact]
    public async Task OnlyThePositiveDialogButtonLogsTroubleshootingInformation()
    {
        using var run = new AppRun();
        await run.App.Start();
        var warnings = run.Get<IUIThreadChartHangingRequestsWarningsViewModel>();
        await run.OnMain(() => { });
        // Console.Error is redirected to capture the log and restored in finally, so later tests
        // keep the real stream.
        var originalError = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);

        try
        {
            // The scripted presenter answers the next dialog with this button.
            run.Dialogs.Answer = DialogButton.Negative;
            await ShowDialog(run, warnings.MainThreadViewModel);
            Assert.DoesNotContain("Troubleshooting information", log.ToString());

            run.Dialogs.Answer = DialogButton.Positive;
            await ShowDialog(run, warnings.MainThreadViewModel);
            Assert.Contains("ERROR [MainThreadChartHangingRequestsWarningsViewModel] Troubleshooting information", log.ToString());
        }
        finally
        {
            Console.SetError(originalError);
        }
    }

    /// <summary>
    /// The helper returns only after a new dialog title is recorded and the command can execute
    /// again. This way the second dialog never overlaps the first.
    /// </summary>
    private static async Task ShowDialog(AppRun run, IMainThreadChartHangingRequestsWarningsViewModel warning)
    {
        var shown = run.Dialogs.ShownTitles.Count;
        await run.OnMain(() => warning.ShowHangingRequestsDialogCommand.Execute(null));
        await run.WaitUntil(() => run.Dialogs.ShownTitles.Count > shown && warning.ShowHangingRequestsDialogCommand.CanExecute(null));
    }
}
