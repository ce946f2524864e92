namespace Core.Tools.Timers.PowerConsumingTimer;

public interface IPowerConsumingMainThreadTimerFactory
{
    IPowerConsumingMainThreadTimer Create(ScheduleMode scheduleMode);
}
