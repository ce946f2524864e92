namespace Mobile.Domain.Symbols.Quotes;

/// <summary>
/// What a subscription is kept under.
/// </summary>
public interface ISubscriptionKey
{
    string GetStringRepresentationForLogger();
}
