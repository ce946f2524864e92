namespace Mobile.Domain.Chart.Settings;

/// <summary>
/// The chart colours as the web view sends them.
/// </summary>
public class WebViewChartColorsJson
{
}
