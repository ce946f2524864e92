using Mobile.Domain.Application.Ready;
using Mobile.Domain.Promises;

namespace Mobile.Domain.Symbols.MarketDepth;

/// <summary>
/// Reads symbols' market depth from the trading server; ready while it is connected.
/// </summary>
public interface IMarketDepthRefreshService : IReadyStatusProvider
{
    IPromise<PromiseResult> RefreshMarketDepthFor(ISymbol symbol);
}
