using Mobile.Domain.TrendBars;

namespace Mobile.Domain.ChartFrames;

/// <summary>
/// What one bar of a chart spans: a time frame (standard or Heikin-Ashi), a number of ticks, or a
/// price range (range or Renko bars). Periods of the same kind and value are equal.
/// </summary>
public abstract record ChartFramePeriod
{
    public abstract string ToShortName();

    public string ToNameForLogs()
    {
        return $"{GetType().Name} {ToShortName()}";
    }
}

public sealed record StandardTimeFramePeriod(TimeFrame Value) : ChartFramePeriod
{
    public override string ToShortName() => Value.ToString().ToLowerInvariant();
}

public sealed record HeikinAshiTimeFramePeriod(TimeFrame Value) : ChartFramePeriod
{
    public override string ToShortName() => "HA " + Value.ToString().ToLowerInvariant();
}

public sealed record TickFramePeriod(int Value) : ChartFramePeriod
{
    public override string ToShortName() => "t" + Value;
}

public sealed record RangeFramePeriod(int Value) : ChartFramePeriod
{
    public override string ToShortName() => "Ra" + Value;
}

public sealed record RenkoFramePeriod(int Value) : ChartFramePeriod
{
    public override string ToShortName() => "Re" + Value;
}
