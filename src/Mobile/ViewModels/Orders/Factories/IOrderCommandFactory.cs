using Mobile.Domain.Protection;
using Mobile.Domain.Symbols.Quotes;
using Mobile.Domain.Trading;
using Mobile.Domain.Trading.Commands;
using Mobile.Domain.Trading.Orders;

namespace Mobile.ViewModels.Orders.Factories;

public interface IOrderCommandFactory
{
    /// <summary>
    /// The command that changes the order to the given values.
    /// </summary>
    ITradingCommand ModifyCommand(IOrder order, Quote price, StopTriggerMethod stopTriggerMethod, decimal size,
        DateTime? expireDate, RelativeStopLoss? stopLoss, TakeProfitProtection? takeProfit, double? slippageInPips);
}
