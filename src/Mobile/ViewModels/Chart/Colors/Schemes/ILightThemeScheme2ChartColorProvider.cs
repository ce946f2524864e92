using Core.Tools.System;
using Mobile.Domain.Chart;

namespace Mobile.ViewModels.Chart.Colors.Schemes;

/// <summary>
/// The chart colours of the light theme's second scheme.
/// </summary>
public interface ILightThemeScheme2ChartColorProvider
{
    Argb GetColor(ChartColorParameter parameter);
}
