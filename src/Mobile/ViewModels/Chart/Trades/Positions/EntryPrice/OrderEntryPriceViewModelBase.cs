using Mobile.Domain.Trading.Orders;
using Mobile.ViewModels.Chart.Trades.PendingOrders;

namespace Mobile.ViewModels.Chart.Trades.Positions.EntryPrice;

/// <summary>
/// The entry price line of an order on a chart panel. The user drags it to a new Price; TouchUp
/// ends the drag.
/// </summary>
public abstract class OrderEntryPriceViewModelBase : ViewModel
{
    private readonly IOrder _order;
    private readonly IEntryPriceValidatableValueSource _entryPriceValidatableValueSource;
    private double _price;

    protected OrderEntryPriceViewModelBase(IOrder order, IPanelContext panelContext,
        IEntryPriceValidatableValueSource entryPriceValidatableValueSource,
        Func<IOrder, IPanelContext, IPendingOrderDetailsViewModel> pendingOrderDetailsViewModelFactory)
    {
        _order = order;
        _entryPriceValidatableValueSource = entryPriceValidatableValueSource;
        Details = pendingOrderDetailsViewModelFactory(order, panelContext).AddTo(CompositeDisposable);
        _price = (double)order.EntryPrice;
    }

    public IPendingOrderDetailsViewModel Details { get; }

    public double Price
    {
        get => _price;
        set => this.SetProperty(ref _price, value);
    }

    /// <summary>
    /// Whether the order may be placed at the dragged price.
    /// </summary>
    public bool IsValidOrder => _entryPriceValidatableValueSource.IsEntryPriceValid(_order, Price);

    /// <summary>
    /// Puts the line back at the order's entry price.
    /// </summary>
    public void ResetEntryPrice()
    {
        Price = (double)_order.EntryPrice;
    }

    public abstract void TouchUp();
}
