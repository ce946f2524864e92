/*
 * Holds a symbol's fixed description and its latest bid and ask. UpdateQuotes changes only the
 * sides that have a value. It raises QuotesChanged once per side changed, bid before ask, and only
 * after that side's property is set, so a handler already sees the new price.
 */
namespace Mobile.Infrastructure.Server.Symbol
{
    using System;
    using Mobile.Domain.Symbols;
    using Mobile.Domain.Symbols.Quotes;

    /// <summary>
    /// A trading server symbol with its last prices; changed on the main thread.
    /// </summary>
    public sealed class Symbol : ISymbol
    {
        public Symbol(long id, string name, bool isEnabled, DigitsInfo digitsInfo, IAsset baseAsset, IAsset quoteAsset)
        {
            Id = id;
            Name = name;
            IsEnabled = isEnabled;
            DigitsInfo = digitsInfo;
            BaseAsset = baseAsset;
            QuoteAsset = quoteAsset;
        }

        public long Id { get; }
        public string Name { get; }
        public bool IsEnabled { get; }
        public DigitsInfo DigitsInfo { get; }
        public IAsset BaseAsset { get; }
        public IAsset QuoteAsset { get; }
        public Quote? Ask { get; private set; }
        public Quote? Bid { get; private set; }

        public event Action<QuoteType>? QuotesChanged;

        public void UpdateQuotes(double? bid, double? ask)
        {
            if (bid.HasValue)
            {
                // The double is cast to decimal, which throws OverflowException for NaN, infinity,
                // or values outside decimal's range.
                Bid = new Quote((decimal)bid.Value);
                QuotesChanged?.Invoke(QuoteType.Bid);
            }

            if (ask.HasValue)
            {
                Ask = new Quote((decimal)ask.Value);
                QuotesChanged?.Invoke(QuoteType.Ask);
            }
        }
    }
}
