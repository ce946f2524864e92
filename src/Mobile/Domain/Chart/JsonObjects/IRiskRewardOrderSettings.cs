using Mobile.Domain.Drawings.RiskReward;

namespace Mobile.Domain.Chart.JsonObjects;

/// <summary>
/// A risk/reward drawing's order settings as the chart stores them.
/// </summary>
public interface IRiskRewardOrderSettings
{
    RiskRewardCalculationMode CalculationMode { get; }
}
