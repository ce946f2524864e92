namespace Mobile.Domain.Symbols.Quotes
{
    public interface IIsSymbolSubscribedProvider
    {
        /// <summary>
        /// Whether the trading server confirmed the symbol's spot subscription.
        /// </summary>
        bool IsSubscribed(long symbolId);
    }
}
