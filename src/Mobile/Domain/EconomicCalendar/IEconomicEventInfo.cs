using System;

namespace Mobile.Domain.EconomicCalendar;

/// <summary>
/// A news event of the economic calendar; the higher its volatility, the more it moves prices.
/// </summary>
public interface IEconomicEventInfo
{
    string Name { get; }
    DateTime UtcDateTime { get; }
    int Volatility { get; }
}

public sealed record EconomicEventInfo(string Name, DateTime UtcDateTime, int Volatility) : IEconomicEventInfo;
