namespace Mobile.Domain.Symbols;

/// <summary>
/// One of the two assets a symbol prices.
/// </summary>
public interface IAsset
{
    /// <summary>
    /// The name the economic calendar knows the asset by.
    /// </summary>
    string CalendarAliasOrName { get; }
}

public sealed record Asset(string CalendarAliasOrName) : IAsset;
