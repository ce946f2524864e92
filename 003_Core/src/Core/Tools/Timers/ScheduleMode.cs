namespace Core.Tools.Timers;

public enum ScheduleMode
{
    /// <summary>
    /// Ticks every interval until stopped by Dispose.
    /// </summary>
    Periodic
}
