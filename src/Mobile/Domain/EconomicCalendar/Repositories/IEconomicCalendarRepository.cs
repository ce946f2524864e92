using System.Threading.Tasks;
using Core.Tools.Cancellation;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.EconomicCalendar.TimeFilter;

namespace Mobile.Domain.EconomicCalendar.Repositories;

/// <summary>
/// The economic calendar of the trading server; ready while it is connected.
/// </summary>
public interface IEconomicCalendarRepository : IReadyStatusProvider
{
    /// <param name="useCache">Whether an answer read before for the same question will do.</param>
    Task<EconomicCalendarResult> GetAsync(string baseAsset, string quoteAsset, DateTimeInterval interval, bool useCache,
        IPublicCancellationToken cancellationToken);
}

/// <summary>
/// The events found; null when the server could not be asked.
/// </summary>
public sealed record EconomicCalendarResult(IEconomicEventInfo[] Events);
