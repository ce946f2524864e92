/*
 * Declares a data-free IAnalyticEvent record whose type alone identifies the event.
 */
namespace Mobile.Domain.Analytic.Events;

public sealed record ShareLinkCopiedAnalyticEvent : IAnalyticEvent;
