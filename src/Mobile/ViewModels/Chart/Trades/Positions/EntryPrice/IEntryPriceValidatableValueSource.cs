using Mobile.Domain.Trading.Orders;

namespace Mobile.ViewModels.Chart.Trades.Positions.EntryPrice;

public interface IEntryPriceValidatableValueSource
{
    /// <summary>
    /// Whether the order may be placed at the price.
    /// </summary>
    bool IsEntryPriceValid(IOrder order, double price);
}
