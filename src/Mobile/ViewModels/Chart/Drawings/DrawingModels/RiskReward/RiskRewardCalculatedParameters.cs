/*
 * Groups the ten bubble sections of a risk/reward label with its risk distance, reward distance
 * and size into one record struct with value equality.
 */
namespace Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;

using Mobile.Domain.Drawings;

public record struct RiskRewardCalculatedParameters(
    BubbleSection RatioSection,
    BubbleSection SizeSection,
    BubbleSection RewardPercentageSection,
    BubbleSection RewardPipsSection,
    BubbleSection RewardTitleSection,
    BubbleSection RewardValueSection,
    BubbleSection RiskPercentageSection,
    BubbleSection RiskPipsSection,
    BubbleSection RiskTitleSection,
    BubbleSection RiskValueSection,
    decimal RiskDistance,
    decimal RewardDistance,
    decimal Size);
