using Mobile.Domain.ChartFrames;
using Mobile.Domain.Repositories.Collections;

namespace Mobile.Domain.Chart;

public interface IFavoriteChartFramePeriodPersistenceService
{
    /// <summary>
    /// The user's favourite chart periods, used on the UI thread.
    /// </summary>
    IRepositoryItems<ChartFramePeriod> Items { get; }
}
