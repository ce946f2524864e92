/*
 * Maps all five settings with plain getter and setter pairs. A new property on
 * PluginSettingsMemento needs a matching Map line here before it is persisted.
 */
using Core.Mapper.Configuration;

namespace Mobile.Domain.Plugin;

public class PluginSettingsMementoMap : ClassMap<PluginSettingsMemento>
{
	public PluginSettingsMementoMap()
	{
		Map(m => m.IsEnabled, (t, value) => t.IsEnabled = value);
		Map(m => m.ShowInTradeTabs, (t, value) => t.ShowInTradeTabs = value);
		Map(m => m.ShowInSymbolOverviewTabs, (t, value) => t.ShowInSymbolOverviewTabs = value);
		Map(m => m.ShowInSymbolOverviewEmbedded, (t, value) => t.ShowInSymbolOverviewEmbedded = value);
		Map(m => m.SortOrder, (t, value) => t.SortOrder = value);
	}
}
