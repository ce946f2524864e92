using System;
using Mobile.Domain.Repositories.Collections.Filtering;

namespace Mobile.Domain.Plugin;

/// <summary>
/// Lets through the plugins enabled in their settings.
/// </summary>
public class EnabledPluginsFilter : IRepositoryItemsFilter<IPluginInfo>
{
	public bool MatchesTheFilter(IPluginInfo item) => item.Settings.IsEnabled;

	public event Action? Changed;
}
