namespace Mobile.Domain.Symbols;

/// <summary>
/// A symbol as the trading server lists it.
/// </summary>
public interface ILightSymbol
{
    long Id { get; }
    string Name { get; }

    /// <summary>
    /// Whether the symbol can be traded and charted.
    /// </summary>
    bool IsEnabled { get; }
}
