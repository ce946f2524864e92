namespace Mobile.Domain.Protection;

/// <summary>
/// A take profit as a distance in pips from the entry price.
/// </summary>
public sealed record TakeProfitProtection(double DistanceInPips)
{
    /// <summary>
    /// Null when there is no take profit.
    /// </summary>
    public static TakeProfitProtection? FromRelativeTakeProfit(double? distanceInPips)
    {
        return distanceInPips.HasValue ? new TakeProfitProtection(distanceInPips.Value) : null;
    }
}
