/*
 * Keeps market depth refreshed for a set of symbols. Each added symbol gets one depth load, then
 * goes to a loop that raises RefreshSymbolModel. Each raised refresh calls the refresh service,
 * and only when it completes is the loop told to try the next symbol. A change in ready status
 * drops pending and looping symbols.
 */
using System;
using System.Collections.Generic;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.Promises;
using Mobile.Domain.Symbols;

namespace Mobile.Domain.Symbols.MarketDepth.Cached
{
    [Core.Container.Export( Core.Container.InstanceKind.PerDependency, typeof( IMarkedDepthScheduledRefreshService ) )]
    public class MarkedDepthScheduledRefreshService : ReadyStatusWrapper, IMarkedDepthScheduledRefreshService
    {
        private readonly IMarketDepthRefreshService _marketDepthRefreshService;
        private readonly IRefreshMarketDepthLoop _refreshMarketDepthLoop;
        private readonly HashSet<ISymbol> _symbolsAwaitingFirstLoad = new HashSet<ISymbol>();

        public MarkedDepthScheduledRefreshService( IMarketDepthRefreshService marketDepthRefreshService, Func<IRefreshMarketDepthLoop> refreshMarketDepthLoopFactory )
            : base( marketDepthRefreshService )
        {
            _marketDepthRefreshService = marketDepthRefreshService;
            // The loop comes from the factory, one per instance, and is disposed by this class in
            // Dispose.
            _refreshMarketDepthLoop = refreshMarketDepthLoopFactory();

            _refreshMarketDepthLoop.RefreshSymbolModel += OnRefreshSymbolModel;
        }

        public void AddSymbol( ISymbol symbolModel )
        {
            // A symbol joins the loop only after its first depth load completes, unless it was
            // removed or the loop cleared meanwhile.
            _symbolsAwaitingFirstLoad.Add( symbolModel );
            _marketDepthRefreshService.RefreshMarketDepthFor( symbolModel ).OnCompleted( result =>
            {
                // If the same symbol is added twice before loading, the set holds one entry, so
                // only the first completion adds it to the loop.
                if ( _symbolsAwaitingFirstLoad.Remove( symbolModel ) )
                    _refreshMarketDepthLoop.AddSymbol( symbolModel );
            } );
        }

        public void RemoveSymbol( ISymbol symbolModel )
        {
            _symbolsAwaitingFirstLoad.Remove( symbolModel );
            // The symbol may already be in the loop, so it is removed there as well as from the
            // pending set.
            _refreshMarketDepthLoop.RemoveSymbol( symbolModel );
        }

        protected override void OnBeforeIsReadyChangedRaised()
        {
            base.OnBeforeIsReadyChangedRaised();
            _symbolsAwaitingFirstLoad.Clear();
            _refreshMarketDepthLoop.Clear();
        }

        private void OnRefreshSymbolModel( ISymbol symbolModel )
        {
            // The loop advances whatever the refresh result is.
            _marketDepthRefreshService.RefreshMarketDepthFor( symbolModel ).OnCompleted( result => _refreshMarketDepthLoop.TryMoveNext() );
        }

        public override void Dispose()
        {
            // The handler is detached before the loop is disposed.
            _refreshMarketDepthLoop.RefreshSymbolModel -= OnRefreshSymbolModel;
            _refreshMarketDepthLoop.Dispose();
            base.Dispose();
        }
    }
}
