/*
 * Size and price arithmetic for risk-reward drawings. It snaps a size to constraints that may be
 * null, turns a step into a price difference and then a price, and answers IsNotAffectToSize for a
 * protection type and order settings.
 */
using Mobile.Domain.Chart.JsonObjects;
using Mobile.Domain.Drawings.RiskReward;
using Mobile.Domain.Protection;
using Mobile.Domain.Symbols;

namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;

public interface IRiskRewardGetStepsForValidSizeService
{
    decimal GetValidSize(decimal size, ISizeConstraints? sizeConstraints);

    decimal GetPriceDifferenceForStep(decimal step, decimal priceDiffMax, decimal priceDiffMin, decimal estimatedValue,
        decimal constraintStep, decimal exchangeRate, decimal lotSizeMultiplier, ISizeConstraints? sizeConstraints);

    decimal GetPriceForStep(RiskRewardMovingLineType type, bool topIsFixed, double aPrice, double bPrice, double cPrice,
        decimal priceDifference);

    bool IsNotAffectToSize(ProtectionType protectionType, IRiskRewardOrderSettings orderSettings);
}
