/*
 * A start and an end instant, both named as UTC; the record itself checks neither their kind nor
 * their order.
 */
using System;

namespace Mobile.Domain.EconomicCalendar.TimeFilter;

public sealed record DateTimeInterval(DateTime StartUtc, DateTime EndUtc);
