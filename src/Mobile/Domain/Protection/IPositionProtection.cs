using Mobile.Domain.Trading;
using Mobile.Domain.Trading.Positions;

namespace Mobile.Domain.Protection;

/// <summary>
/// The stop loss or the take profit of one position.
/// </summary>
public interface IPositionProtection
{
    ProtectionType ProtectionType { get; }
    IPosition Position { get; }
    TradeSide TradeSide { get; }
}
