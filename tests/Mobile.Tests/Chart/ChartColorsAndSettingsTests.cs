/*
 * Checks the light-theme chart colour provider and the chart settings mediator, both taken from an
 * unstarted app.
 */
using Core.Tools.System;
using Mobile.Domain.Chart;
using Mobile.Domain.Chart.Settings;
using Mobile.ViewModels.Chart.Colors.Schemes;
using Xunit;

namespace Mobile.Tests.Chart;

public class ChartColorsAndSettingsTests
{
    [Fact]
    public void EveryParameterHasItsLightThemeColour()
    {
        using var run = new AppRun();
        var colors = run.Get<ILightThemeScheme2ChartColorProvider>();

        // Every defined parameter must map to a fully opaque colour, and Background must be opaque
        // white.
        Assert.All(Enum.GetValues<ChartColorParameter>(), parameter => Assert.Equal(255, colors.GetColor(parameter).A));
        Assert.Equal(Argb.From(255, 255, 255, 255), colors.GetColor(ChartColorParameter.Background));
        Assert.Equal(colors.GetColor(ChartColorParameter.BullFillHeikinAshi), colors.GetColor(ChartColorParameter.BullOutlineHeikinAshi));
        // A value outside the enum is rejected rather than given a default colour.
        Assert.Throws<ArgumentOutOfRangeException>(() => colors.GetColor((ChartColorParameter)999));
    }

    [Fact]
    public void MediatorAnswersFailuresAndPostsTheGivenSettings()
    {
        using var run = new AppRun();
        var mediator = run.Get<IChartSettingsMediator>();
        var current = new ChartSettingsRootDto();
        ChartSettingsRootDto posted = null;

        // With no handler registered, the mediator answers with a failure result instead of
        // throwing.
        Assert.Equal(WebViewActionResult.Failure("No chart settings handler registered"), mediator.HandleSetChartSettings(current));
        mediator.RegisterSetChartSettingsHandler(_ => throw new InvalidOperationException("boom"));
        // A handler's exception is caught, and its message is appended to the failure text.
        Assert.Equal(WebViewActionResult.Failure("Error handling chart settings: boom"), mediator.HandleSetChartSettings(current));

        mediator.RegisterGetChartSettingsHandler(() => current);
        mediator.RegisterPostChartSettingsHandler(settings => posted = settings);
        var given = new ChartSettingsRootDto();
        mediator.PostChartSettings(given);
        // The post handler receives the very instance passed to PostChartSettings.
        Assert.Same(given, posted);
    }
}
