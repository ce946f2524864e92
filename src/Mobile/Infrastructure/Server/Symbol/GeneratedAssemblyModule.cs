/*
 * Registers SymbolRepository and MarketDepthRefreshService as single instances with StrongInject,
 * under the same interfaces their Export attributes name.
 */
namespace Mobile.Infrastructure.Server.Symbol
{
    using StrongInject;

    [Register(typeof(SymbolRepository), Scope.SingleInstance, typeof(Mobile.Domain.Symbols.ISymbolRepository), typeof(Mobile.Domain.Symbols.Quotes.IIsSymbolSubscribedProvider))]
    [Register(typeof(MarketDepthRefreshService), Scope.SingleInstance, typeof(Mobile.Domain.Symbols.MarketDepth.IMarketDepthRefreshService))]
    public sealed class GeneratedAssemblyModule
    {
    }
}
