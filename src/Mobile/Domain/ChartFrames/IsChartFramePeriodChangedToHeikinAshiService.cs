/*
 * Detects a switch into Heikin Ashi: true only when the current period is Heikin Ashi and the
 * previous one is not. A null previous period counts as not Heikin Ashi.
 */
using Core.Container;

namespace Mobile.Domain.ChartFrames;

[Export(InstanceKind.Single, typeof(IIsChartFramePeriodChangedToHeikinAshiService))]
public sealed class IsChartFramePeriodChangedToHeikinAshiService : IIsChartFramePeriodChangedToHeikinAshiService
{
    public bool IsChartFramePeriodChangedToHeikinAshi(ChartFramePeriod previous, ChartFramePeriod current)
    {
        return previous is not HeikinAshiTimeFramePeriod && current is HeikinAshiTimeFramePeriod;
    }
}
