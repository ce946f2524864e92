/*
 * Order kinds: limit or stop.
 */
namespace Mobile.Domain.Trading.Orders;

public enum OrderType
{
    Limit,
    Stop
}
