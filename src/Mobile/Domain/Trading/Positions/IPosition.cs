namespace Mobile.Domain.Trading.Positions;

/// <summary>
/// An open position with its protection prices.
/// </summary>
public interface IPosition
{
    TradeSide TradeSide { get; }
    double? StopLoss { get; }
    double? TakeProfit { get; }
}
