/*
 * Tracks an analytics event when a trade command adds a stop loss or take profit to a position
 * that had none. ObservePromise decides up front whether the command is an addition, then defers
 * tracking to the promise's success callback, so failed commands send nothing.
 */
using Core.Container;
using Mobile.Domain.Analytic;
using Mobile.Domain.Analytic.Events;
using Mobile.Domain.Promises;
using Mobile.Domain.Protection;

namespace Mobile.ViewModels.Chart.Trades.Positions.Protection;

[Export(InstanceKind.Single, typeof(IProtectionAdditionDetector))]
public class ProtectionAdditionDetector(IAnalyticService analyticService) : IProtectionAdditionDetector
{
    private readonly IAnalyticService _analyticService = analyticService;

    public void ObservePromise(IPromise<PromiseResult> tradeCommand, IPositionProtection protection, double? newProtectionPrice)
    {
        // Changing an existing level, or passing a null new price, is not an addition and attaches
        // no callback.
        if (!IsAddingProtectionCommand(protection, newProtectionPrice))
        {
            return;
        }

        tradeCommand.OnSuccess(_ => SendProtectionAddedEventToSegment(protection));
    }

    private static bool IsAddingProtectionCommand(IPositionProtection protection, double? newProtectionPrice)
    {
        // Any type other than StopLoss is checked against TakeProfit.
        if (protection.ProtectionType == ProtectionType.StopLoss)
        {
            return !protection.Position.StopLoss.HasValue && newProtectionPrice.HasValue;
        }

        return !protection.Position.TakeProfit.HasValue && newProtectionPrice.HasValue;
    }

    private void SendProtectionAddedEventToSegment(IPositionProtection protection)
    {
        // Both flags are read when the promise succeeds, not when ObservePromise ran.
        _analyticService.Track(new ProtectionAddedEvent(
            "chart",
            protection.TradeSide,
            protection.Position.StopLoss.HasValue,
            protection.Position.TakeProfit.HasValue));
    }
}
