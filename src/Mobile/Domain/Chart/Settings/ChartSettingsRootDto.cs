namespace Mobile.Domain.Chart.Settings;

/// <summary>
/// The chart settings as the web view sends and receives them.
/// </summary>
public class ChartSettingsRootDto
{
}
