/*
 * Pairs a position with a stop-loss or take-profit kind; TradeSide is read from that position on
 * every access.
 */
using Mobile.Domain.Trading;
using Mobile.Domain.Trading.Positions;

namespace Mobile.Domain.Protection;

public sealed record PositionProtection(ProtectionType ProtectionType, IPosition Position) : IPositionProtection
{
    public TradeSide TradeSide => Position.TradeSide;
}
