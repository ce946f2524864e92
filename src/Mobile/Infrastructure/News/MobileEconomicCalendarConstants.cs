/*
 * Minute offsets that bound the news lookup window around the current server time.
 */
namespace Mobile.Infrastructure.News
{
  public class MobileEconomicCalendarConstants
  {
    public const int IntervalInMinutesForNewsInFuture = 1440;
    public const int IntervalInMinutesForNewsInPast = 15;
  }
}
