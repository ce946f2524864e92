/*
 * Per-plugin settings: an enabled flag, three ShowIn flags and a sort position.
 */
namespace Mobile.Domain.Plugin;

public class PluginSettingsMemento
{
	public bool IsEnabled { get; set; }

	public bool ShowInTradeTabs { get; set; }

	public bool ShowInSymbolOverviewTabs { get; set; }

	public bool ShowInSymbolOverviewEmbedded { get; set; }

	public int SortOrder { get; set; }
}
