/*
 * Commits a dragged entry price for a pending order when the touch ends. An invalid price is
 * reset, and an unchanged price sends nothing. Otherwise a modify command is built that keeps the
 * order's other settings and its protection as pip distances. The command is executed with a
 * notification, and the displayed price is reset once it completes.
 */
using Mobile.Domain.Extensions;
using Mobile.Domain.Promises;
using Mobile.Domain.Protection;
using Mobile.Domain.Trading;
using Mobile.Domain.Trading.Commands;
using Mobile.Domain.Trading.Orders;
using Mobile.ViewModels.Chart.Context;
using Mobile.ViewModels.Chart.Trades.Positions.EntryPrice;
using Mobile.ViewModels.Orders.Factories;
using System;
using static Core.Tools.Extensions.DecimalExtensions;

namespace Mobile.ViewModels.Chart.Trades.PendingOrders;

public class PendingOrderEntryPriceViewModel: OrderEntryPriceViewModelBase
{
    private readonly IOrder _order;
    private readonly IOrderCommandFactory _orderCommandFactory;
    private readonly ITradingCommandService _tradingCommandService;

    public PendingOrderEntryPriceViewModel(IOrder order, IPanelContext panelContext, IEntryPriceValidatableValueSource entryPriceValidatableValueSource, Func<IOrder, IPanelContext, IPendingOrderDetailsViewModel> pendingOrderDetailsViewModelFactory, IOrderCommandFactory orderCommandFactory, ITradingCommandService tradingCommandService) :
        base(order, panelContext, entryPriceValidatableValueSource, pendingOrderDetailsViewModelFactory)
    {
        _order = order;
        _orderCommandFactory = orderCommandFactory;
        _tradingCommandService = tradingCommandService;
    }

    public override void TouchUp()
    {
        if (!IsValidOrder)
        {
            ResetEntryPrice();
            return;
        }

        var newOrderPrice = Price.ToQuote(_order.Symbol);
        // The drag price is first converted to a quote for the order's symbol, so this compares
        // like with like and skips a command when the price has not moved.
        if (_order.EntryPrice == newOrderPrice.Value)
        {
            return;
        }

        var stopLoss = GetStopLossProtection();
        // Both protections are passed as relative pip distances rather than absolute prices.
        var takeProfit = TakeProfitProtection.FromRelativeTakeProfit(_order.TakeProfitInPips);
        var modifyOrderCommand = _orderCommandFactory.ModifyCommand(_order, newOrderPrice, _order.StopTriggerMethod, _order.SubmittedSize, _order.ExpireDate, stopLoss, takeProfit, _order.SlippageInPips);

        // The completion handler is attached before execution, so the reset runs when the command
        // finishes, whatever its outcome.
        modifyOrderCommand.ToPromise()
            .OnCompleted(_ => ResetEntryPrice());

        _tradingCommandService.ExecuteCommandWithNotification(modifyOrderCommand);
    }

    private RelativeStopLoss? GetStopLossProtection()
    {
        if (!_order.StopLoss.HasValue)
        {
            return null;
        }

        // The stop-loss pips are passed as an absolute value. The result can be null, as it is
        // when the order has no stop loss.
        return RelativeStopLoss.TryCreate(_order.StopLossInPips.ToAbsDecimal(), _order.StopLossTriggerMethod, _order.IsStopLossTrailing, _order.IsGuaranteedStopLoss);
    }
}
