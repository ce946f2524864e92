using Mobile.Domain.Trading.Orders;

namespace Mobile.ViewModels.Chart.Trades.PendingOrders;

/// <summary>
/// The label of a pending order's line.
/// </summary>
public interface IPendingOrderDetailsViewModel : IViewModel
{
    IOrder Order { get; }
}
