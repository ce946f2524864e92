using System;

namespace Core.Tools.Timers.PowerConsumingTimer;

/// <summary>
/// A timer whose Tick runs on the main thread.
/// </summary>
public interface IPowerConsumingMainThreadTimer : IDisposable
{
    TimeSpan Interval { get; set; }
    event Action Tick;
    void Start();
}
