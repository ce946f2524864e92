/*
 * Asks the trading server to refresh the market depth of one symbol and reports only whether the
 * request succeeded.
 */
namespace Mobile.Infrastructure.Server.Symbol
{
    using Core.Container;
    using Core.Protobuf.Server;
    using Mobile.Domain.Application.Ready;
    using Mobile.Domain.Connection;
    using Mobile.Domain.Promises;
    using Mobile.Domain.Symbols;
    using Mobile.Domain.Symbols.MarketDepth;

    [Export(InstanceKind.Single, typeof(IMarketDepthRefreshService))]
    public sealed class MarketDepthRefreshService : ReadyStatusWrapper, IMarketDepthRefreshService
    {
        private readonly IServerCommunicator _serverCommunicator;

        public MarketDepthRefreshService(IServerCommunicator serverCommunicator)
            : base(serverCommunicator)
        {
            _serverCommunicator = serverCommunicator;
        }

        public IPromise<PromiseResult> RefreshMarketDepthFor(ISymbol symbol)
        {
            // Only Succeed is carried into the PromiseResult; the response content is not read
            // here. The symbol's Id is the only part of the symbol that is sent.
            return _serverCommunicator.SendRequest(new ProtoMarketDepthReq { SymbolId = symbol.Id })
                .ConvertResult(result => new PromiseResult(result.Succeed));
        }
    }
}
