/*
 * Root memento keeping each plugin's settings keyed by plugin id.
 */
using System.Collections.Generic;
using Mobile.Domain.Persistence;

namespace Mobile.Domain.Plugin;

public class PluginsMemento : IRootMemento
{
	public Dictionary<long, PluginSettingsMemento> Settings { get; set; } = new();
}
