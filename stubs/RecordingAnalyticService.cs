// Stand-in for the phone platform's analytics backend: it records the tracked events.
using System.Collections.Concurrent;
using Mobile.Domain.Analytic;

namespace Stubs;

public sealed class RecordingAnalyticService : IAnalyticService
{
    public ConcurrentQueue<IAnalyticEvent> Tracked { get; } = new();

    public void Track(IAnalyticEvent analyticEvent)
    {
        Tracked.Enqueue(analyticEvent);
    }
}
