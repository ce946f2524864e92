namespace Mobile.Domain.Drawings;

/// <summary>
/// Stored by member name, so a member is not to be renamed.
/// </summary>
public enum DrawingType
{
    RiskReward,
    Text
}
