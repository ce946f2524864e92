/*
 * Tests the main news lookup and popup lifetimes on a running app. The news test waits for time,
 * symbols and news to be ready before asking. The popup test listens to the service's events and
 * checks which thread closing happens on.
 */
using Core.Tools.Cancellation;
using Core.Tools.Threading;
using Core.Tools.Threading.Asserts;
using Mobile.Domain.EconomicCalendar;
using Mobile.Domain.Extensions;
using Mobile.Domain.PopupNotifications;
using Mobile.Domain.Symbols;
using Mobile.Domain.Time;
using Mobile.Infrastructure.Server.Symbol;
using Mobile.ViewModels.Notifications;
using Xunit;

namespace Mobile.Tests.Infrastructure;

public class NewsAndPopupsTests
{
    [Fact]
    public async Task MainNewsIsTheMostVolatileClosestToServerTime()
    {
        using var run = new AppRun();
        var news = run.Get<IMainNewsInfoProvider>();
        var noNewsSymbol = new Symbol(9, "JPYCHF", true, new DigitsInfo(3, 2), new Asset("JPY"), new Asset("CHF"));
        // Before the app starts, asking for news throws InvalidOperationException.
        await Assert.ThrowsAsync<InvalidOperationException>(() => news.GetAsync(noNewsSymbol, PublicCancellationToken.None));

        await run.App.Start();
        await run.Get<ITimeService>().ReadyAsync().WaitAsync(TimeSpan.FromSeconds(10));
        await run.Get<ISymbolRepository>().ReadyAsync().WaitAsync(TimeSpan.FromSeconds(10));
        await run.WaitUntil(() => news.IsReady);
        // The symbol model is fetched on the main thread.
        var eurusd = (await run.OnMainAsync(() => run.Get<ISymbolRepository>().GetSymbolModelByName("EURUSD").Result.SymbolModel));

        Assert.Equal("US payrolls", (await news.GetAsync(eurusd, PublicCancellationToken.None)).Name);
        // After readiness, a symbol with no news gets null rather than an exception.
        Assert.Null(await news.GetAsync(noNewsSymbol, PublicCancellationToken.None));
    }

    [Fact]
    public async Task PopupsCloseAfterTheirIntervalOnTheMainThreadOrAtOnce()
    {
        using var run = new AppRun();
        await run.App.Start();
        var popups = run.Get<IPopupNotificationService>();
        var removed = new TaskCompletionSource<(IPopupNotification, ThreadKind?)>();
        var shown = new List<IPopupNotification>();
        popups.Added += shown.Add;
        popups.BroughtIntoView += shown.Add;
        var delayed = new Popup(TimeSpan.FromMilliseconds(500));
        var immediate = new Popup(TimeSpan.FromHours(1));

        popups.ShowNotification(delayed);
        popups.BringNotificationIntoViewNotification(delayed);
        // Removed is subscribed only after showing, and the delayed close must not fire at once.
        // It fires after the 500 ms interval, on the main thread.
        popups.Removed += popup => removed.TrySetResult((popup, ThreadAssert.CurrentThreadKind));
        popups.CloseNotificationWithDelay(delayed);
        Assert.False(removed.Task.IsCompleted);
        Assert.Equal((delayed, ThreadKind.Main), await removed.Task.WaitAsync(TimeSpan.FromSeconds(10)));

        IPopupNotification closed = null;
        popups.Removed += popup => closed = popup;
        // Immediate close raises Removed synchronously, even for a popup never shown. That popup
        // appears in neither Added nor BroughtIntoView, so shown holds the delayed popup twice.
        popups.CloseNotificationImmediately(immediate);
        Assert.Same(immediate, closed);
        Assert.Equal(new[] { delayed, delayed }, shown);
    }

    /// <summary>
    /// Popup whose dismiss interval is set per test; the delayed close waits for that interval.
    /// </summary>
    private sealed record Popup(TimeSpan? DismissInterval) : IPopupNotification
    {
        public string Title => "Title";
        public string Description => "Description";
    }
}
