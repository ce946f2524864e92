using Mobile.Domain.Promises;
using Mobile.Domain.Protection;

namespace Mobile.ViewModels.Chart.Trades.Positions.Protection;

/// <summary>
/// Tells analytics when a trade command adds a first stop loss or take profit to a position.
/// </summary>
public interface IProtectionAdditionDetector
{
    void ObservePromise(IPromise<PromiseResult> tradeCommand, IPositionProtection protection, double? newProtectionPrice);
}
