/*
 * Contract that reports, per symbol id, whether trendbar requests are hanging, and extends
 * readiness status.
 */
using Mobile.Domain.Application.Ready;

namespace Mobile.Domain.Chart;

public interface IHangingTrendbarRequestsInfoProvider : IReadyStatusProviderExtended
{
    event Action<long> StatusChanged;

    bool HasHangingRequests(long symbolId);
}
