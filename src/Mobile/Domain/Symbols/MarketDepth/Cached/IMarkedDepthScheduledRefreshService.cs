using System;
using Mobile.Domain.Application.Ready;

namespace Mobile.Domain.Symbols.MarketDepth.Cached;

/// <summary>
/// Keeps the market depth of the added symbols fresh, refreshing them in turn.
/// </summary>
public interface IMarkedDepthScheduledRefreshService : IReadyStatusProvider, IDisposable
{
    void AddSymbol(ISymbol symbolModel);
    void RemoveSymbol(ISymbol symbolModel);
}
