using Mobile.Domain.Trading;
using Mobile.Domain.Trading.Orders;

namespace Mobile.ViewModels.Chart.Trades.Positions.EntryPrice;

/// <summary>
/// A limit order waits for a better price than the current one and a stop order for a worse one:
/// a buy limit below the ask, a buy stop above it, a sell limit above the bid, a sell stop below it.
/// Without a quote every price is allowed.
/// </summary>
[Export(InstanceKind.Single, typeof(IEntryPriceValidatableValueSource))]
public sealed class EntryPriceValidatableValueSource : IEntryPriceValidatableValueSource
{
    public bool IsEntryPriceValid(IOrder order, double price)
    {
        var quote = order.TradeSide == TradeSide.Buy ? order.Symbol.Ask : order.Symbol.Bid;

        if (quote == null)
        {
            return true;
        }

        var isBetter = order.TradeSide == TradeSide.Buy ? (decimal)price < quote.Value.Value : (decimal)price > quote.Value.Value;
        return order.OrderType == OrderType.Limit ? isBetter : !isBetter;
    }
}
