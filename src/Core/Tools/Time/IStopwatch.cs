/*
 * Stopwatch operations: start, stop, restart and the elapsed time so far.
 */
using System;

namespace Core.Tools.Time;

public interface IStopwatch
{
    bool IsStarted { get; }
    TimeSpan Elapsed { get; }
    void Start();
    void Stop();
    void Restart();
}
