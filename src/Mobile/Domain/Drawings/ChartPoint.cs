using System;

namespace Mobile.Domain.Drawings;

/// <summary>
/// A point of a drawing on the chart: a time and a price.
/// </summary>
public readonly record struct ChartPoint(DateTime Time, double Price);
