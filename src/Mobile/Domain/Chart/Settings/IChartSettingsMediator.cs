namespace Mobile.Domain.Chart.Settings;

/// <summary>
/// Passes chart settings between the chart page and its web view. Each handler slot holds the
/// last handler registered.
/// </summary>
public interface IChartSettingsMediator
{
    void RegisterSetChartSettingsHandler(Func<ChartSettingsRootDto, WebViewActionResult> handler);
    void RegisterGetChartSettingsHandler(Func<ChartSettingsRootDto> handler);
    void RegisterPostChartSettingsHandler(Action<ChartSettingsRootDto> handler);
    void RegisterSetChartColorsHandler(Func<WebViewChartColorsJson, WebViewActionResult> handler);
    void RegisterGoToChartColorHandler(Action handler);
    void UnregisterSetChartSettingsHandler();
    void UnregisterGetChartSettingsHandler();
    void UnregisterPostChartSettingsHandler();
    void UnregisterGoToChartColorHandler();

    WebViewActionResult HandleSetChartSettings(ChartSettingsRootDto settings);
    ChartSettingsRootDto? HandleGetChartSettings();
    void HandleGoToChartColor();
    void PostChartSettings(ChartSettingsRootDto settings);
    void HandleSetChartColor(WebViewChartColorsJson chartColors);
}
