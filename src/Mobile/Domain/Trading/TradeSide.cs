/*
 * Buy or sell direction, shared by positions and protections.
 */
namespace Mobile.Domain.Trading;

public enum TradeSide
{
    Buy,
    Sell
}
