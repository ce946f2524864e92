using Mobile.Domain.Trading;

namespace Mobile.Domain.Analytic.Events;

/// <summary>
/// The user added a first stop loss or take profit to a position, from the named place.
/// </summary>
public sealed record ProtectionAddedEvent(string Source, TradeSide TradeSide, bool HasStopLoss, bool HasTakeProfit) : IAnalyticEvent;
