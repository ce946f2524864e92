/*
 * Identifies whether the top, middle or bottom line of a risk-reward drawing is the moving one.
 */
namespace Mobile.Domain.Drawings.RiskReward;

public enum RiskRewardMovingLineType
{
    TopLineMoving,
    MiddleLineMoving,
    BottomLineMoving
}
