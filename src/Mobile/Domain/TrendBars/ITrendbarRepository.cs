using Mobile.Domain.Connection.Promises;
using Mobile.Domain.Promises;

namespace Mobile.Domain.TrendBars;

/// <summary>
/// Where a chart asks the trading server for its trendbars; used on the main thread.
/// </summary>
public interface ITrendbarRepository
{
    IPromise<PromiseResultWithResponse> RequestTrendbars(long symbolId, TimeFrame timeFrame);
}
