using Mobile.Domain.Trading;

namespace Mobile.Domain.Protection;

/// <summary>
/// A stop loss as a distance in pips from the entry price.
/// </summary>
public sealed record RelativeStopLoss(decimal DistanceInPips, StopTriggerMethod TriggerMethod, bool IsTrailing, bool IsGuaranteed)
{
    /// <summary>
    /// Null for a distance that is not positive.
    /// </summary>
    public static RelativeStopLoss? TryCreate(decimal distanceInPips, StopTriggerMethod triggerMethod, bool isTrailing, bool isGuaranteed)
    {
        return distanceInPips > 0 ? new RelativeStopLoss(distanceInPips, triggerMethod, isTrailing, isGuaranteed) : null;
    }
}
