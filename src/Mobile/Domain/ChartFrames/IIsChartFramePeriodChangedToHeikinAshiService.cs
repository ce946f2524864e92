namespace Mobile.Domain.ChartFrames;

public interface IIsChartFramePeriodChangedToHeikinAshiService
{
    /// <summary>
    /// True for a change from a period that is not Heikin-Ashi to one that is.
    /// </summary>
    bool IsChartFramePeriodChangedToHeikinAshi(ChartFramePeriod previous, ChartFramePeriod current);
}
