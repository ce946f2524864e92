using Mobile.Domain.Symbols;

namespace Mobile.Domain.Context;

/// <summary>
/// The symbol a screen is about.
/// </summary>
public interface ISymbolContext
{
    ISymbol Symbol { get; }
}

public sealed record SymbolContext(ISymbol Symbol) : ISymbolContext;
