/*
 * Picks the single most relevant economic calendar event for a symbol's base and quote assets.
 * GetAsync reads the server clock from the time service and asks the calendar repository for
 * events in a window around that time. From those events it keeps only the ones with the highest
 * volatility, then returns the one closest in time to now. It returns null when the server time is
 * unknown or no events come back, and it throws if the base type reports that it is not ready.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Core.Container;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Cancellation;
using JetBrains.Annotations;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.EconomicCalendar;
using Mobile.Domain.EconomicCalendar.Repositories;
using Mobile.Domain.EconomicCalendar.TimeFilter;
using Mobile.Domain.Symbols;
using Mobile.Domain.Time;

namespace Mobile.Infrastructure.News
{
  [Export(InstanceKind.Single, typeof(IMainNewsInfoProvider))]
  public class MainNewsInfoProvider : ReadyStatusWrapper, IMainNewsInfoProvider
  {
    private static readonly ILogger _logger = LoggerFactory.GetClassLogger("MainNewsInfoProvider");

    private readonly IEconomicCalendarRepository _economicCalendarRepository;
    private readonly ITimeService _timeService;

    public MainNewsInfoProvider(
      [NotNull] IEconomicCalendarRepository economicCalendarRepository,
      [NotNull] ITimeService timeService)
      : base(economicCalendarRepository, timeService)
    {
      _economicCalendarRepository = economicCalendarRepository;
      _timeService = timeService;
    }

    public async Task<IEconomicEventInfo> GetAsync(ISymbol symbolModel, IPublicCancellationToken cancellationToken)
    {
      // Callers must wait for readiness: calling too early raises an error instead of returning an
      // empty result.
      if (!IsReady)
      {
        throw new InvalidOperationException("MainNewsInfoProvider is not Ready");
      }

      DateTime? currentServerTime = _timeService.ServerUtcNow;
      if (currentServerTime == null)
      {
        _logger.Info("ServerUtcNow in TimeService is null");
        return null;
      }

      // The window is asymmetric. With the current constants it reaches 15 minutes back and 1440
      // minutes ahead, so an event that started 20 minutes ago is never considered.
      DateTime startTimeUtc = currentServerTime.Value.AddMinutes(-MobileEconomicCalendarConstants.IntervalInMinutesForNewsInPast);
      DateTime endTimeUtc = currentServerTime.Value.AddMinutes(MobileEconomicCalendarConstants.IntervalInMinutesForNewsInFuture);

      IEconomicEventInfo[] filteredNews = (await _economicCalendarRepository.GetAsync(symbolModel.BaseAsset.CalendarAliasOrName, symbolModel.QuoteAsset.CalendarAliasOrName,
        new DateTimeInterval(startTimeUtc, endTimeUtc), true, cancellationToken)).Events;

      if (filteredNews == null || filteredNews.Length == 0)
      {
        _logger.Info("NewsLoader returns empty news collection");
        return null;
      }

      // Example: events with volatilities 2, 3 and 3, where the two 3s are 10 minutes ahead and 5
      // minutes ago. Both 3s pass the filter, and the one 5 minutes ago wins because its absolute
      // distance is smaller. Equal distances keep the repository's order, because OrderBy is
      // stable.
      int maxVolatility = filteredNews.Max(n => n.Volatility);
      IEconomicEventInfo mainNews = filteredNews
        .Where(n => n.Volatility == maxVolatility)
        .OrderBy(n => Math.Abs((currentServerTime.Value - n.UtcDateTime).Ticks))
        .FirstOrDefault();

      _logger.Info("Main news info is: " + mainNews?.Name);
      return mainNews;
    }
  }
}
