/*
 * Each Create returns a new, stopped wrapper around System.Diagnostics.Stopwatch, so callers never
 * share timing state. Stop keeps Elapsed. Restart sets it back to zero and starts again at once.
 */
using System;
using System.Diagnostics;
using Core.Container;

namespace Core.Tools.Time;

[Export(InstanceKind.Single, typeof(IStopwatchFactory))]
public sealed class StopwatchFactory : IStopwatchFactory
{
    public IStopwatch Create()
    {
        return new SystemStopwatch();
    }

    private sealed class SystemStopwatch : IStopwatch
    {
        private readonly Stopwatch _stopwatch = new();

        public bool IsStarted => _stopwatch.IsRunning;
        public TimeSpan Elapsed => _stopwatch.Elapsed;

        public void Start()
        {
            _stopwatch.Start();
        }

        public void Stop()
        {
            _stopwatch.Stop();
        }

        public void Restart()
        {
            _stopwatch.Restart();
        }
    }
}
