/*
 * Persistence maps for the favourite periods: the list is stored under the name "Periods", and
 * each item stores its Kind and Value fields.
 */
using Core.Mapper.Configuration;

namespace Mobile.Domain.Chart;

public class FavoriteChartFramePeriodsMementoMap : ClassMap<FavoriteChartFramePeriodsMemento>
{
    public FavoriteChartFramePeriodsMementoMap()
    {
        MapAsCollection("Periods", m => m.Periods, (m, value) => m.Periods = value);
    }
}

public class ChartFramePeriodMementoMap : ClassMap<ChartFramePeriodMemento>
{
    public ChartFramePeriodMementoMap()
    {
        Map(m => m.Kind, (m, value) => m.Kind = value);
        Map(m => m.Value, (m, value) => m.Value = value);
    }
}
