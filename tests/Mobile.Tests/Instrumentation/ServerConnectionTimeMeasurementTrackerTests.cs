/*
 * Checks the connection timing tracker, which turns a MarkConnectionStarted and MarkConnected pair
 * into connection_time and raises AllMeasurementsReadyChanged once per cycle. One test lets a
 * started app drive it. The others drive it by hand to show that a repeated MarkConnected is
 * ignored, that Reset clears the value and allows one more notification, and that times over a
 * second are kept in whole milliseconds.
 */
using Core.Tools.Application.Instrumentation.Performance.Trackers;
using Xunit;

namespace Mobile.Tests.Instrumentation;

public class ServerConnectionTimeMeasurementTrackerTests
{
    private readonly IServerConnectionTimeMeasurementTracker _tracker =
        new TestContainer().Get<IServerConnectionTimeMeasurementTracker>();

    [Fact]
    public async Task TheStartMeasuresTheTradingConnectionOnce()
    {
        using var run = new AppRun();
        var tracker = run.Get<IServerConnectionTimeMeasurementTracker>();
        var notifications = 0;
        tracker.AllMeasurementsReadyChanged += () => notifications++;
        // Before the start, the key already exists with a null value, next to the
        // cserver_connected message type.
        var before = tracker.ToDictionary();
        Assert.Equal("cserver_connected", before["message_type"]);
        Assert.True(before.ContainsKey("connection_time") && before["connection_time"] == null);

        await run.App.Start();

        Assert.NotNull(tracker.ToDictionary()["connection_time"]);
        Assert.Equal(1, notifications);
    }

    [Fact]
    public void ResetClearsTheTimeAndAllowsOneMoreNotification()
    {
        var notifications = 0;
        _tracker.AllMeasurementsReadyChanged += () => notifications++;

        _tracker.MarkConnectionStarted();
        Thread.Sleep(200);
        _tracker.MarkConnected();
        // The repeated MarkConnected does not notify again.
        _tracker.MarkConnected();
        Assert.Equal(1, notifications);

        _tracker.Reset();
        Assert.Null(_tracker.ToDictionary()["connection_time"]);

        _tracker.MarkConnectionStarted();
        _tracker.MarkConnected();
        Assert.Equal(2, notifications);
        // The new cycle is timed from its own start, so it stays below the 200 ms slept in the
        // first cycle.
        Assert.True((long)_tracker.ToDictionary()["connection_time"] < 200);
    }

    [Fact]
    public void ConnectionTimeCountsWholeMillisecondsPastOneSecond()
    {
        _tracker.MarkConnectionStarted();
        Thread.Sleep(1100);
        _tracker.MarkConnected();

        // 1100 ms asleep must read as at least 1100, so the value counts total milliseconds, not
        // seconds or just the part below a second.
        Assert.True((long)_tracker.ToDictionary()["connection_time"] >= 1100);
    }
}
