/*
 * Checks the server authorization timing tracker in two ways. Inside a started app run, a real
 * login and the first quote fill every time. On a tracker resolved from a container, the Mark
 * calls are driven by hand. These direct tests pin the order the tracker expects: start, request
 * sent, authenticated, then quote. They also show that a quote before any start is dropped, that
 * only the first request of a cycle fixes the start delay, and that Reset allows exactly one more
 * notification.
 */
using Core.Tools.Application.Instrumentation.Performance.Trackers;
using Xunit;

namespace Mobile.Tests.Instrumentation;

public class ServerAuthTimeMeasurementTrackerTests
{
    /// <summary>
    /// Every time key in the tracker's dictionary. All four must be present and null until a cycle
    /// completes.
    /// </summary>
    private static readonly string[] TimeKeys =
    {
        "cserver_auth_started_time", "cserver_auth_success_time", "cserver_auth_spent_time", "cserver_first_quote_time"
    };

    /// <summary>
    /// xUnit creates a new class instance for each test, so each test gets a fresh container and no
    /// marks carry over.
    /// </summary>
    private readonly IServerAuthTimeMeasurementTracker _tracker =
        new TestContainer().Get<IServerAuthTimeMeasurementTracker>();

    [Fact]
    public async Task TheTraderLogInIsMeasuredOnceTheFirstQuoteCame()
    {
        using var run = new AppRun("token-alice");
        var tracker = run.Get<IServerAuthTimeMeasurementTracker>();
        var notifications = 0;
        var measured = new TaskCompletionSource();
        tracker.AllMeasurementsReadyChanged += () =>
        {
            notifications++;
            measured.TrySetResult();
        };
        AssertAllTimesNull(tracker);

        await run.App.Start();
        // The ten second cap turns a missed notification into a timeout failure instead of a hang.
        await measured.Task.WaitAsync(TimeSpan.FromSeconds(10));

        // The dictionary is read through OnMainAsync, that is, on the main thread.
        var values = await run.OnMainAsync(tracker.ToDictionary);
        Assert.All(TimeKeys, key => Assert.NotNull(values[key]));
        Assert.Equal(1, notifications);
    }

    [Fact]
    public void ResetClearsTheTimesAndAllowsOneMoreNotification()
    {
        var notifications = 0;
        _tracker.AllMeasurementsReadyChanged += () => notifications++;

        RunCycle();
        // Calling MarkAuthenticated again after a completed cycle must not notify a second time.
        _tracker.MarkAuthenticated();
        Assert.Equal(1, notifications);

        _tracker.Reset();
        AssertAllTimesNull(_tracker);

        RunCycle();
        Assert.Equal(2, notifications);
    }

    [Fact]
    public void QuoteBeforeAnyRequestIsIgnored()
    {
        var notifications = 0;
        _tracker.AllMeasurementsReadyChanged += () => notifications++;

        // No MarkAuthStarted came before this quote, so it is ignored. The cycle that follows
        // never gets a quote time and never notifies.
        _tracker.MarkQuoteReceived();
        _tracker.MarkAuthStarted();
        _tracker.MarkAuthenticated();

        Assert.Null(_tracker.ToDictionary()["cserver_first_quote_time"]);
        Assert.Equal(0, notifications);
    }

    [Fact]
    public void OnlyTheFirstRequestOfACycleTakesTheStartDelay()
    {
        _tracker.MarkAuthStarted();
        Thread.Sleep(50);
        _tracker.MarkAuthRequestSent();
        // The first request fixes the start delay, which must cover the 50 ms slept since
        // MarkAuthStarted.
        var startDelay = (long)_tracker.ToDictionary()["cserver_auth_started_time"];
        Assert.True(startDelay >= 50);

        // About 1050 ms later a second request goes out. The start delay stays as it was, spent
        // time covers the whole wait, and success time, counted from this latest request, stays
        // under 150 ms.
        Thread.Sleep(1050);
        _tracker.MarkAuthRequestSent();
        _tracker.MarkAuthenticated();

        var values = _tracker.ToDictionary();
        Assert.Equal(startDelay, values["cserver_auth_started_time"]);
        Assert.True((long)values["cserver_auth_spent_time"] >= 1050);
        Assert.True((long)values["cserver_auth_success_time"] < 150);
    }

    private void RunCycle()
    {
        _tracker.MarkAuthStarted();
        _tracker.MarkAuthRequestSent();
        _tracker.MarkAuthenticated();
        // The repeated quote shows that extra quotes within one cycle add no notification.
        _tracker.MarkQuoteReceived();
        _tracker.MarkQuoteReceived();
    }

    /// <summary>
    /// message_type is filled even when no time is. Each time key must exist with a null value
    /// rather than be missing.
    /// </summary>
    private static void AssertAllTimesNull(IServerAuthTimeMeasurementTracker tracker)
    {
        var values = tracker.ToDictionary();
        Assert.Equal("cserver_authorized", values["message_type"]);
        Assert.All(TimeKeys, key => Assert.True(values.ContainsKey(key) && values[key] == null));
    }
}
