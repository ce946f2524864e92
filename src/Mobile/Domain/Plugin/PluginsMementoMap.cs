/*
 * Maps the settings dictionary so that all per-plugin settings persist as one memento.
 */
using Core.Mapper.Configuration;

namespace Mobile.Domain.Plugin;

public class PluginsMementoMap : ClassMap<PluginsMemento>
{
	public PluginsMementoMap()
	{
		MapAsDictionary(m => m.Settings, (t, value) => t.Settings = value);
	}
}
