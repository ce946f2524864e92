using System;

namespace Mobile.Domain.Symbols.MarketDepth;

/// <summary>
/// Asks for the refresh of its symbols one at a time, in turn, on the main thread; after each it
/// waits for TryMoveNext.
/// </summary>
public interface IRefreshMarketDepthLoop : IDisposable
{
    event Action<ISymbol> RefreshSymbolModel;

    void AddSymbol(ISymbol symbol);
    void RemoveSymbol(ISymbol symbol);
    void Clear();

    /// <summary>
    /// The last refresh asked for is done; the next symbol's turn comes at the next tick.
    /// </summary>
    void TryMoveNext();
}
