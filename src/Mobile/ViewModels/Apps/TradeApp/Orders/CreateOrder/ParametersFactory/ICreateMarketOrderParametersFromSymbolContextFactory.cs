/*
 * Stores the symbol context it is constructed with and exposes it unchanged. This is the only
 * thing a create-order button keeps to know which symbol a new market order is for.
 */
using Mobile.Domain.Context;

namespace Mobile.ViewModels.Apps.TradeApp.Orders.CreateOrder.ParametersFactory;

/// <summary>
/// Gives a new market order the symbol of a screen.
/// </summary>
public interface ICreateMarketOrderParametersFromSymbolContextFactory
{
    ISymbolContext SymbolContext { get; }
}

[Export(InstanceKind.PerDependency, typeof(ICreateMarketOrderParametersFromSymbolContextFactory))]
public sealed class CreateMarketOrderParametersFromSymbolContextFactory : ICreateMarketOrderParametersFromSymbolContextFactory
{
    public CreateMarketOrderParametersFromSymbolContextFactory(ISymbolContext symbolContext)
    {
        SymbolContext = symbolContext;
    }

    public ISymbolContext SymbolContext { get; }
}
