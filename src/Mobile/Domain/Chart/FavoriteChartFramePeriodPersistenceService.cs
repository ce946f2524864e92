/*
 * Builds the favourite chart periods from the stored memento and exposes them as a repository
 * collection. Each stored pair of kind and value is turned back into a ChartFramePeriod by its
 * kind name. The memento is read only in the constructor.
 */
using System;
using System.Linq;
using Core.Container;
using Mobile.Domain.ChartFrames;
using Mobile.Domain.Repositories.Collections;
using Mobile.Domain.TrendBars;

namespace Mobile.Domain.Chart;

/// <summary>
/// Reads the favourites from their memento; a user who has none gets the default set.
/// </summary>
[Export(InstanceKind.Single, typeof(IFavoriteChartFramePeriodPersistenceService))]
public sealed class FavoriteChartFramePeriodPersistenceService : IFavoriteChartFramePeriodPersistenceService
{
    /// <summary>
    /// This same array instance is what the collection receives whenever the memento holds no
    /// periods.
    /// </summary>
    private static readonly ChartFramePeriod[] _defaultFavorites =
    {
        new StandardTimeFramePeriod(TimeFrame.H1),
        new StandardTimeFramePeriod(TimeFrame.M5),
        new TickFramePeriod(100),
        new HeikinAshiTimeFramePeriod(TimeFrame.M15),
        new RenkoFramePeriod(10),
        new StandardTimeFramePeriod(TimeFrame.M1),
        new RangeFramePeriod(10)
    };

    public FavoriteChartFramePeriodPersistenceService(FavoriteChartFramePeriodsMemento memento)
    {
        // An empty list triggers the defaults; a null Periods list would throw here instead.
        var favorites = memento.Periods.Count == 0 ? _defaultFavorites : memento.Periods.Select(ToDomain).ToArray();
        Items = new RepositoryItemsCollection<ChartFramePeriod>(favorites);
    }

    public IRepositoryItems<ChartFramePeriod> Items { get; }

    private static ChartFramePeriod ToDomain(ChartFramePeriodMemento memento)
    {
        // Kind holds the class name, matched through nameof, so renaming a period class stops
        // stored favourites of that class from being read. An unknown kind throws and fails the
        // whole constructor. For example, Kind "TickFramePeriod" with Value 100 gives new
        // TickFramePeriod(100), while the time-frame kinds cast Value to TimeFrame.
        return memento.Kind switch
        {
            nameof(StandardTimeFramePeriod) => new StandardTimeFramePeriod((TimeFrame)memento.Value),
            nameof(HeikinAshiTimeFramePeriod) => new HeikinAshiTimeFramePeriod((TimeFrame)memento.Value),
            nameof(TickFramePeriod) => new TickFramePeriod(memento.Value),
            nameof(RangeFramePeriod) => new RangeFramePeriod(memento.Value),
            nameof(RenkoFramePeriod) => new RenkoFramePeriod(memento.Value),
            _ => throw new ArgumentOutOfRangeException(nameof(memento), memento.Kind, null)
        };
    }
}
