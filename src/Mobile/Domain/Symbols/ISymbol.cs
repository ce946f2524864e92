using System;
using Mobile.Domain.Symbols.Quotes;

namespace Mobile.Domain.Symbols;

/// <summary>
/// A symbol with its prices; used on the main thread.
/// </summary>
public interface ISymbol : ILightSymbol
{
    DigitsInfo DigitsInfo { get; }

    IAsset BaseAsset { get; }
    IAsset QuoteAsset { get; }

    /// <summary>
    /// Null until the first quote.
    /// </summary>
    Quote? Ask { get; }

    Quote? Bid { get; }

    event Action<QuoteType> QuotesChanged;
}
