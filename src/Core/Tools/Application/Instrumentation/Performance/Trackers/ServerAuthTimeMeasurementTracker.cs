/*
 * Times a server authorization sequence with four stopwatches and reports the results as key-value
 * data. Callers drive it in order: MarkAuthStarted starts timing, MarkAuthRequestSent turns that
 * into the start time and times the request, MarkAuthenticated records the attempt and total spent
 * times, and MarkQuoteReceived records the time to the first quote. Once all four values are set,
 * AllMeasurementsReadyChanged is raised a single time. Reset clears the values and the flag so a
 * new sequence can raise it again.
 */
using System;
using System.Collections.Generic;
using Core.Container;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Extensions;
using Core.Tools.Time;

namespace Core.Tools.Application.Instrumentation.Performance.Trackers;

public interface IServerAuthTimeMeasurementTracker : ITechDataProvider
{
    void MarkAuthStarted();
    void MarkAuthRequestSent();
    void MarkAuthenticated();
    void MarkQuoteReceived();
    void Reset();
    event Action AllMeasurementsReadyChanged;
}

[Export(InstanceKind.Single, typeof(IServerAuthTimeMeasurementTracker))]
public class ServerAuthTimeMeasurementTracker : IServerAuthTimeMeasurementTracker
{
    private const string CServerAuthorized = "cserver_authorized";
    private readonly IStopwatch _authStartedTimeStopwatch;
    private readonly IStopwatch _authAttemptTimeStopwatch;
    private readonly IStopwatch _authSpentTimeStopwatch;
    private readonly IStopwatch _firstQuoteTimeStopwatch;

    /// <summary>
    /// Keeps the ready event from being raised more than once per sequence; only Reset clears it.
    /// </summary>
    private bool _allMeasurementsReadyFired;

    /// <summary>
    /// Measured milliseconds; null means not yet measured, and ToDictionary then reports null for
    /// that key.
    /// </summary>
    private long? _authStartedTime;
    private long? _authSuccessTime;
    private long? _authSpentTime;
    private long? _firstQuoteTime;

    public ServerAuthTimeMeasurementTracker(IStopwatchFactory stopwatchFactory)
    {
        _authAttemptTimeStopwatch = stopwatchFactory.Create();
        _authSpentTimeStopwatch = stopwatchFactory.Create();
        _authStartedTimeStopwatch = stopwatchFactory.Create();
        _firstQuoteTimeStopwatch = stopwatchFactory.Create();
    }

    private bool AllMeasurementsReady =>
        _authStartedTime.HasValue && _authSuccessTime.HasValue && _authSpentTime.HasValue && _firstQuoteTime.HasValue;

    public void MarkAuthStarted()
    {
        _authStartedTimeStopwatch.Restart();
    }

    public void MarkAuthRequestSent()
    {
        // The spent stopwatch is restarted only in this branch, while the attempt and quote
        // stopwatches are also restarted below on every request, so after a retry the success time
        // covers the last attempt and the spent time runs from the first request.
        if (_authStartedTimeStopwatch.IsStarted)
        {
            _authStartedTimeStopwatch.Stop();
            _authStartedTime = (long)_authStartedTimeStopwatch.Elapsed.TotalMilliseconds;
            _logger.Info("Auth started at {0}", _authStartedTime);
            _authAttemptTimeStopwatch.Restart();
            _authSpentTimeStopwatch.Restart();
            _firstQuoteTimeStopwatch.Restart();
        }

        // Runs on every request, including retries, so the attempt and first-quote times are
        // measured from the latest request.
        _authAttemptTimeStopwatch.Restart();
        _firstQuoteTimeStopwatch.Restart();
    }

    public void MarkAuthenticated()
    {
        _authAttemptTimeStopwatch.Stop();
        _authSpentTimeStopwatch.Stop();

        // Both times are recorded with no started check. For example, a request at 0 ms, a retry
        // at 400 ms and success at 700 ms give a success time of 300 and a spent time of 700.
        _authSuccessTime = (long)_authAttemptTimeStopwatch.Elapsed.TotalMilliseconds;
        _authSpentTime = (long)_authSpentTimeStopwatch.Elapsed.TotalMilliseconds;
        _logger.Info("Auth success at {0}", _authSuccessTime);
        _logger.Info("Auth spent at {0}", _authSpentTime);
        CheckAllMeasurementsReady();
    }

    public void MarkQuoteReceived()
    {
        // Quotes are ignored while the quote stopwatch is not running, such as after Reset or
        // before any request.
        if (!_firstQuoteTimeStopwatch.IsStarted)
        {
            return;
        }

        _firstQuoteTimeStopwatch.Stop();
        _firstQuoteTime = (long)_firstQuoteTimeStopwatch.Elapsed.TotalMilliseconds;
        _logger.Info("First quote at {0}", _firstQuoteTime);
        CheckAllMeasurementsReady();
    }

    public void Reset()
    {
        _authAttemptTimeStopwatch.Stop();
        _authSpentTimeStopwatch.Stop();
        _authStartedTimeStopwatch.Stop();
        _firstQuoteTimeStopwatch.Stop();

        _authSpentTime = default;
        _authStartedTime = default;
        _authSuccessTime = default;
        _firstQuoteTime = default;

        _allMeasurementsReadyFired = false;
    }

    public event Action AllMeasurementsReadyChanged;

    /// <summary>
    /// Later Mark calls still update the values, but the event is not raised again until Reset
    /// clears the flag.
    /// </summary>
    private void CheckAllMeasurementsReady()
    {
        if (!AllMeasurementsReady || _allMeasurementsReadyFired)
        {
            return;
        }

        _allMeasurementsReadyFired = true;
        AllMeasurementsReadyChanged?.Raise();
    }

    private static readonly ILogger _logger = LoggerFactory.GetClassLogger("ServerAuthTimeMeasurementTracker");

    public string ProviderType => CServerAuthorized;

    public IDictionary<string, object> ToDictionary()
    {
        return new Dictionary<string, object>
        {
            { "message_type", CServerAuthorized },
            { "cserver_auth_started_time", _authStartedTime },
            { "cserver_auth_success_time", _authSuccessTime },
            { "cserver_auth_spent_time", _authSpentTime },
            { "cserver_first_quote_time", _firstQuoteTime }
        };
    }
}
