/*
 * Creates a new IStopwatch on each call.
 */
namespace Core.Tools.Time;

public interface IStopwatchFactory
{
    IStopwatch Create();
}
