namespace Mobile.Infrastructure.Server.Symbol
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Core.Container;
    using Core.Protobuf.Server;
    using Core.Tools.Threading;
    using Mobile.Domain.Application.Ready;
    using Mobile.Domain.Connection;
    using Mobile.Domain.Promises;
    using Mobile.Domain.Repositories.Collections;
    using Mobile.Domain.Symbols;
    using Mobile.Domain.Symbols.Promises;

    /// <summary>
    /// Lists the trading server's symbols each time it connects, and keeps the quotes of the
    /// symbols asked for. Created on the main thread, where its events come.
    /// </summary>
    [Export(InstanceKind.Single, typeof(ISymbolRepository))]
    public sealed class SymbolRepository : ReadyStatusProviderBase, ISymbolRepository, IDisposable
    {
        private readonly IServerCommunicator _serverCommunicator;
        private readonly RepositoryItemsCollection<ILightSymbol> _symbols = new(ThreadKind.Main);
        private readonly EnabledLightSymbolsFilter _enabledFilter = new();
        private readonly HashSet<long> _subscribedSymbolIds = new();
        private readonly IDisposable _spotSubscription;

        public SymbolRepository(IServerCommunicator serverCommunicator)
            : base(ThreadKind.Main)
        {
            _serverCommunicator = serverCommunicator;
            _spotSubscription = _serverCommunicator.RegisterCallback<ProtoSpotEvent>(OnSpotEvent);
            _serverCommunicator.IsReadyChanged += OnServerIsReadyChanged;
            OnServerIsReadyChanged();
        }

        public IPromise<GetSymbolModelPromiseResult> GetSymbolModelByName(string name)
        {
            var promise = new Promise<GetSymbolModelPromiseResult>();
            var symbol = _symbols.Where(_enabledFilter.MatchesTheFilter).OfType<Symbol>().FirstOrDefault(enabled => enabled.Name == name);

            if (symbol != null && _subscribedSymbolIds.Add(symbol.Id))
            {
                _serverCommunicator.SendRequest(new ProtoSubscribeSpotsReq { SymbolId = new[] { symbol.Id } });
            }

            promise.RaiseCompleted(new GetSymbolModelPromiseResult(symbol != null, symbol));
            return promise;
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
                _subscribedSymbolIds.Clear();
                _symbols.ReplaceWithNewItems(((ProtoSymbolsListRes)result.Response).Symbols.Select(symbol =>
                    new Symbol(symbol.SymbolId, symbol.SymbolName, symbol.Enabled, new DigitsInfo(symbol.Digits, symbol.PipPosition))));
                IsReady = true;
            });
        }

        private void OnSpotEvent(ProtoSpotEvent spotEvent, string cmdId)
        {
            (_symbols.FirstOrDefault(symbol => symbol.Id == spotEvent.SymbolId) as Symbol)?.UpdateQuotes(spotEvent.Bid, spotEvent.Ask);
        }
    }
}
