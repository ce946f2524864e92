using System;
using Mobile.Domain.Symbols;
using Mobile.Domain.Symbols.Quotes;

namespace Mobile.Domain.Extensions;

public static class QuoteExtensions
{
    /// <summary>
    /// The price rounded to the symbol's digits.
    /// </summary>
    public static Quote ToQuote(this double price, ISymbol symbol)
    {
        return new Quote(Math.Round((decimal)price, symbol.DigitsInfo.Digits));
    }
}
