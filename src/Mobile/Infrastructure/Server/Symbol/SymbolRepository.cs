/*
 * Each time the server becomes ready, the repository asks for the symbol list, clears both
 * subscription sets, replaces the collection and reports ready; losing the server marks it not
 * ready at once. A lookup by name searches only enabled symbols. The first lookup of a symbol
 * after each list subscribes it to spot quotes, and the symbol is recorded as subscribed once the
 * server confirms. Spot events call MarkQuoteReceived on the tracker and update the matching
 * symbol's quotes.
 */
namespace Mobile.Infrastructure.Server.Symbol
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Core.Container;
    using Core.Protobuf.Server;
    using Core.Tools.Application.Instrumentation.Performance.Trackers;
    using Core.Tools.Threading;
    using Mobile.Domain.Application.Ready;
    using Mobile.Domain.Connection;
    using Mobile.Domain.Promises;
    using Mobile.Domain.Repositories.Collections;
    using Mobile.Domain.Symbols;
    using Mobile.Domain.Symbols.Promises;
    using Mobile.Domain.Symbols.Quotes;

    /// <summary>
    /// Lists the trading server's symbols each time it connects, and keeps the quotes of the
    /// symbols asked for; the spot quote promises learn of each confirmed subscription. Created on
    /// the main thread, where its events come.
    /// </summary>
    [Export(InstanceKind.Single, typeof(ISymbolRepository), typeof(IIsSymbolSubscribedProvider))]
    public sealed class SymbolRepository : ReadyStatusProviderBase, ISymbolRepository, IIsSymbolSubscribedProvider, IDisposable
    {
        private readonly IServerCommunicator _serverCommunicator;
        private readonly RepositoryItemsCollection<ILightSymbol> _symbols = new(ThreadKind.Main);
        private readonly EnabledLightSymbolsFilter _enabledFilter = new();
        /// <summary>
        /// Ids a subscribe request was sent for since the last symbol list; checking this set first
        /// means a name looked up twice sends only one request.
        /// </summary>
        private readonly HashSet<long> _requestedSymbolIds = new();
        /// <summary>
        /// Ids whose subscription the server confirmed since the last symbol list; IsSubscribed
        /// reads only this set.
        /// </summary>
        private readonly HashSet<long> _subscribedSymbolIds = new();
        /// <summary>
        /// Lazy, so the promise manager is resolved only when the first confirmation arrives.
        /// </summary>
        private readonly Lazy<ISpotQuoteSubscriptionPromiseManager> _spotQuoteSubscriptionPromiseManager;
        private readonly IDisposable _spotSubscription;
        private readonly IServerAuthTimeMeasurementTracker _authTimeMeasurementTracker;

        public SymbolRepository(IServerCommunicator serverCommunicator,
            Lazy<ISpotQuoteSubscriptionPromiseManager> spotQuoteSubscriptionPromiseManager,
            IServerAuthTimeMeasurementTracker authTimeMeasurementTracker)
            : base(ThreadKind.Main)
        {
            _serverCommunicator = serverCommunicator;
            _spotQuoteSubscriptionPromiseManager = spotQuoteSubscriptionPromiseManager;
            _authTimeMeasurementTracker = authTimeMeasurementTracker;
            _spotSubscription = _serverCommunicator.RegisterCallback<ProtoSpotEvent>(OnSpotEvent);
            _serverCommunicator.IsReadyChanged += OnServerIsReadyChanged;
            // Called once here so that a communicator that is already ready triggers the first
            // symbol list.
            OnServerIsReadyChanged();
        }

        public IPromise<GetSymbolModelPromiseResult> GetSymbolModelByName(string name)
        {
            var promise = new Promise<GetSymbolModelPromiseResult>();
            var symbol = _symbols.Where(_enabledFilter.MatchesTheFilter).OfType<Symbol>().FirstOrDefault(enabled => enabled.Name == name);

            if (symbol != null && _requestedSymbolIds.Add(symbol.Id))
            {
                var symbolIds = new[] { symbol.Id };
                _serverCommunicator.SendRequest(new ProtoSubscribeSpotsReq { SymbolId = symbolIds }).OnSuccess(_ =>
                {
                    _subscribedSymbolIds.UnionWith(symbolIds);
                    _spotQuoteSubscriptionPromiseManager.Value.RaiseSucceeded(symbolIds);
                });
            }

            // The promise is completed before it is returned, without waiting for the
            // subscription, so a symbol can be returned before any of its quotes arrive; an
            // unknown or disabled name gives a result with no symbol.
            promise.RaiseCompleted(new GetSymbolModelPromiseResult(symbol != null, symbol));
            return promise;
        }

        public bool IsSubscribed(long symbolId)
        {
            return _subscribedSymbolIds.Contains(symbolId);
        }

        public void Dispose()
        {
            _serverCommunicator.IsReadyChanged -= OnServerIsReadyChanged;
            _spotSubscription.Dispose();
        }

        private void OnServerIsReadyChanged()
        {
            if (!_serverCommunicator.IsReady)
            {
                IsReady = false;
                return;
            }

            _serverCommunicator.SendRequest(new ProtoSymbolsListReq()).OnSuccess(result =>
            {
                // Clearing both sets on each new list makes every symbol subscribable again after
                // a reconnect.
                _requestedSymbolIds.Clear();
                _subscribedSymbolIds.Clear();
                _symbols.ReplaceWithNewItems(((ProtoSymbolsListRes)result.Response).Symbols.Select(symbol =>
                    new Symbol(symbol.SymbolId, symbol.SymbolName, symbol.Enabled, new DigitsInfo(symbol.Digits, symbol.PipPosition),
                    new Asset(symbol.BaseAsset), new Asset(symbol.QuoteAsset))));
                IsReady = true;
            });
        }

        private void OnSpotEvent(ProtoSpotEvent spotEvent, string cmdId)
        {
            // A spot event for an id that is not in the list still calls MarkQuoteReceived and is
            // then ignored.
            _authTimeMeasurementTracker.MarkQuoteReceived();
            (_symbols.FirstOrDefault(symbol => symbol.Id == spotEvent.SymbolId) as Symbol)?.UpdateQuotes(spotEvent.Bid, spotEvent.Ask);
        }
    }
}
