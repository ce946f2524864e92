/*
 * Declares a field-less analytic event record, told apart from other events only by its type.
 */
namespace Mobile.Domain.Analytic.Events.Copy;

public sealed record GoToStrategyTapEvent : IAnalyticEvent
{
}
