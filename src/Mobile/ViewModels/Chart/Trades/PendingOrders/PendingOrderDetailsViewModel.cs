/*
 * Exposes one pending order to its details screen, holding the order passed in.
 */
using Mobile.Domain.Trading.Orders;

namespace Mobile.ViewModels.Chart.Trades.PendingOrders;

public sealed class PendingOrderDetailsViewModel : ViewModel, IPendingOrderDetailsViewModel
{
    public PendingOrderDetailsViewModel(IOrder order, IPanelContext panelContext)
    {
        Order = order;
    }

    public IOrder Order { get; }
}
