/*
 * Size and price helpers for moving a risk/reward line in size steps. A step count becomes a
 * position size. That size becomes a price difference through the reverse profit calculation, and
 * the difference becomes a line price relative to the other lines. Size and difference are both
 * clamped to their allowed ranges.
 */
using Core.Container;
using Core.Tools.Extensions;
using Mobile.Domain.Chart.JsonObjects;
using Mobile.Domain.Drawings.RiskReward;
using Mobile.Domain.Protection;
using Mobile.Domain.Symbols;
using Mobile.Domain.Trade.Calculations;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;

[Export(InstanceKind.Single, typeof(IRiskRewardGetStepsForValidSizeService))]
public class RiskRewardGetStepsForValidSizeService : IRiskRewardGetStepsForValidSizeService
{
    /// <summary>
    /// Clamps size to the constraint range. With null constraints the lifted comparisons are false,
    /// so size is returned unchanged.
    /// </summary>
    public decimal GetValidSize(decimal size, ISizeConstraints? sizeConstraints) =>
        size > sizeConstraints?.Max ? sizeConstraints.Max :
        size < sizeConstraints?.Min ? sizeConstraints.Min :
        size;

    public decimal GetPriceDifferenceForStep(decimal step, decimal priceDiffMax, decimal priceDiffMin,
        decimal estimatedValue,
        decimal constraintStep, decimal exchangeRate, decimal lotSizeMultiplier, ISizeConstraints? sizeConstraints)
    {
        // Example: step 5 with constraint step 0.01 gives size 0.05, and if Min is 0.1 the result
        // is priceDiffMax. The minimum size maps to the largest difference and the maximum size to
        // the smallest. Every result is then clamped into the priceDiffMin to priceDiffMax range.
        var potentialSize = constraintStep * step;
        var finalDifference = potentialSize <= sizeConstraints?.Min ? priceDiffMax :
            potentialSize >= sizeConstraints?.Max ? priceDiffMin :
            ProfitCalculationService.ReverseGrossProfitToVolumeOrPriceDifference(potentialSize * lotSizeMultiplier, estimatedValue,
                exchangeRate);
        return finalDifference > priceDiffMax ? priceDiffMax :
            finalDifference < priceDiffMin ? priceDiffMin :
            finalDifference;
    }

    /// <summary>
    /// The sign of priceDifference is ignored. The top line sits above B and the bottom line below
    /// B. A moving middle line goes below A when the top is fixed, otherwise above C. Unknown types
    /// throw.
    /// </summary>
    public decimal GetPriceForStep(RiskRewardMovingLineType type, bool topIsFixed, double aPrice,
        double bPrice, double cPrice,
        decimal priceDifference) =>
        type switch
        {
            RiskRewardMovingLineType.TopLineMoving => bPrice.ToDecimal() + Math.Abs(priceDifference),
            RiskRewardMovingLineType.BottomLineMoving => bPrice.ToDecimal() - Math.Abs(priceDifference),
            RiskRewardMovingLineType.MiddleLineMoving => topIsFixed
                ? aPrice.ToDecimal() - Math.Abs(priceDifference)
                : cPrice.ToDecimal() + Math.Abs(priceDifference),
            _ => throw new ArgumentOutOfRangeException()
        };

    /// <summary>
    /// True for mode None, for a stop loss in EntryPrice mode, and for a take profit in
    /// TradingTargetPrice mode.
    /// </summary>
    public bool IsNotAffectToSize(ProtectionType protectionType, IRiskRewardOrderSettings orderSettings) =>
        orderSettings.CalculationMode == RiskRewardCalculationMode.None ||
        (protectionType == ProtectionType.StopLoss &&
         orderSettings.CalculationMode == RiskRewardCalculationMode.EntryPrice) ||
        (protectionType == ProtectionType.TakeProfit &&
         orderSettings.CalculationMode == RiskRewardCalculationMode.TradingTargetPrice);
}
