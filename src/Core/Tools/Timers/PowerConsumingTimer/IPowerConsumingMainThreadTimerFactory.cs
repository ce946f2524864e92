/*
 * Creates main-thread timers for a given schedule mode.
 */
using Core.Tools.Timers.Timer;

namespace Core.Tools.Timers.PowerConsumingTimer;

public interface IPowerConsumingMainThreadTimerFactory
{
    IPowerConsumingMainThreadTimer Create(ScheduleMode scheduleMode);
}
