/*
 * Times a server connection with one stopwatch and reports it under the cserver_connected message
 * type. MarkConnectionStarted starts timing, MarkConnected stops it, stores the milliseconds and
 * raises AllMeasurementsReadyChanged the first time a value exists; Reset clears the value and the
 * flag so the event can fire again.
 */
using System;
using System.Collections.Generic;
using Core.Container;
using Core.Tools.Extensions;
using Core.Tools.Time;

namespace Core.Tools.Application.Instrumentation.Performance.Trackers;

public interface IServerConnectionTimeMeasurementTracker : ITechDataProvider
{
    void MarkConnectionStarted();
    void MarkConnected();
    void Reset();
    event Action AllMeasurementsReadyChanged;
}

[Export(InstanceKind.Single, typeof(IServerConnectionTimeMeasurementTracker))]
public class ServerConnectionTimeMeasurementTracker : IServerConnectionTimeMeasurementTracker
{
    private const string CServerConnected = "cserver_connected";
    private readonly IStopwatch _connectionStopwatch;

    private bool _allMeasurementsReadyFired;

    private long? _connectionTime;

    public ServerConnectionTimeMeasurementTracker(IStopwatchFactory stopwatchFactory)
    {
        _connectionStopwatch = stopwatchFactory.Create();
    }

    private bool AllMeasurementsReady => _connectionTime.HasValue;

    public void MarkConnectionStarted()
    {
        _connectionStopwatch.Restart();
    }

    /// <summary>
    /// Has no started check: it records whatever the stopwatch reports, and a later call overwrites
    /// the time without raising the event again.
    /// </summary>
    public void MarkConnected()
    {
        _connectionStopwatch.Stop();
        _connectionTime = (long)_connectionStopwatch.Elapsed.TotalMilliseconds;
        CheckAllMeasurementsReady();
    }

    public void Reset()
    {
        _connectionStopwatch.Stop();
        _connectionTime = default;
        _allMeasurementsReadyFired = false;
    }

    /// <summary>
    /// Null until MarkConnected runs, and null again after Reset.
    /// </summary>
    public long? ConnectionTime => _connectionTime;

    public event Action AllMeasurementsReadyChanged;

    private void CheckAllMeasurementsReady()
    {
        if (!AllMeasurementsReady || _allMeasurementsReadyFired)
        {
            return;
        }

        _allMeasurementsReadyFired = true;
        AllMeasurementsReadyChanged?.Raise();
    }

    /// <summary>
    /// The time is stored as a nullable long, so an unmeasured connection appears as a null value
    /// rather than a missing key.
    /// </summary>
    public IDictionary<string, object> ToDictionary()
    {
        return new Dictionary<string, object>
        {
            { "message_type", CServerConnected },
            { "connection_time", _connectionTime }
        };
    }

    public string ProviderType => CServerConnected;
}
