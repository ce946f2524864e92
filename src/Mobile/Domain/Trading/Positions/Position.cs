/*
 * The trade side is fixed at creation; the stop-loss and take-profit prices are nullable and
 * settable.
 */
namespace Mobile.Domain.Trading.Positions;

public sealed class Position : IPosition
{
    public Position(TradeSide tradeSide)
    {
        TradeSide = tradeSide;
    }

    public TradeSide TradeSide { get; }
    public double? StopLoss { get; set; }
    public double? TakeProfit { get; set; }
}
