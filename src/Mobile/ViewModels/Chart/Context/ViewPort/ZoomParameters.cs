namespace Mobile.ViewModels.Chart.Context.ViewPort;

/// <summary>
/// How wide one bar is drawn, and how long a bar lasts.
/// </summary>
public sealed record ZoomParameters(double BarWidth, TimeSpan BarDuration);
