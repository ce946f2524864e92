namespace Mobile.Domain.Drawings.RiskReward;

/// <summary>
/// Which line of a risk/reward drawing the order size is worked out from.
/// </summary>
public enum RiskRewardCalculationMode
{
    None,
    EntryPrice,
    TradingTargetPrice
}
