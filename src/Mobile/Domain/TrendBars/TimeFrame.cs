namespace Mobile.Domain.TrendBars;

/// <summary>
/// A trendbar's period.
/// </summary>
public enum TimeFrame
{
    M1,
    M5,
    M15,
    M30,
    H1,
    H4,
    D1,
    W1
}
