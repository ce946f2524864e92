/*
 * Declares an analytic event record with no fields, so all its instances compare equal.
 */
namespace Mobile.Domain.Analytic.Events.Copy;

public sealed record GoToInvestmentTapEvent : IAnalyticEvent
{
}
