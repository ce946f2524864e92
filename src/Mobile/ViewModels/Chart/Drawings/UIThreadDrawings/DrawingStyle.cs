using Core.Tools.System;

namespace Mobile.ViewModels.Chart.Drawings.UIThreadDrawings;

/// <summary>
/// How a drawing is drawn.
/// </summary>
public sealed record DrawingStyle(Argb Color, double LineWidth, double FontSize);
