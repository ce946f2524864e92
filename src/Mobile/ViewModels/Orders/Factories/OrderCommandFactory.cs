/*
 * Builds the trading command that amends a pending order, turning app values such as decimals,
 * dates and protection objects into the fields of the server's amend request.
 */
using Core.Protobuf.Server;
using Mobile.Domain.Protection;
using Mobile.Domain.Symbols.Quotes;
using Mobile.Domain.Trading;
using Mobile.Domain.Trading.Commands;
using Mobile.Domain.Trading.Orders;

namespace Mobile.ViewModels.Orders.Factories;

[Export(InstanceKind.Single, typeof(IOrderCommandFactory))]
public sealed class OrderCommandFactory : IOrderCommandFactory
{
    public ITradingCommand ModifyCommand(IOrder order, Quote price, StopTriggerMethod stopTriggerMethod, decimal size,
        DateTime? expireDate, RelativeStopLoss? stopLoss, TakeProfitProtection? takeProfit, double? slippageInPips)
    {
        // Decimals become doubles. The expiry's wall-clock value is read as UTC milliseconds, and
        // a date of Local kind throws unless the device's offset is zero. With no stop loss, the
        // distance is null, trailing and guaranteed are false, and the order's current trigger
        // method is kept.
        return new TradingCommand(new ProtoAmendOrderReq
        {
            OrderId = order.OrderId,
            Price = (double)price.Value,
            StopTriggerMethod = (int)stopTriggerMethod,
            Volume = (double)size,
            ExpirationTimestamp = expireDate.HasValue ? new DateTimeOffset(expireDate.Value, TimeSpan.Zero).ToUnixTimeMilliseconds() : null,
            RelativeStopLoss = stopLoss == null ? null : (double)stopLoss.DistanceInPips,
            StopLossTriggerMethod = (int)(stopLoss?.TriggerMethod ?? order.StopLossTriggerMethod),
            TrailingStopLoss = stopLoss?.IsTrailing ?? false,
            GuaranteedStopLoss = stopLoss?.IsGuaranteed ?? false,
            RelativeTakeProfit = takeProfit?.DistanceInPips,
            SlippageInPips = slippageInPips
        });
    }
}
