using System.Collections.Generic;

namespace Mobile.Domain.Application.Ready;

/// <summary>
/// The providers whose readiness the app waits for before it counts as ready.
/// </summary>
public interface IReadyMonitorProvider
{
    IEnumerable<IReadyStatusProvider> GetReadyMonitors();
}
