namespace Core.Tools.Timers.Timer;

public enum ScheduleMode
{
    /// <summary>
    /// Ticks every interval until stopped by Dispose.
    /// </summary>
    Periodic
}
