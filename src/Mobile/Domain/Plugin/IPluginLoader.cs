using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Mobile.Domain.Plugin;

public interface IPluginLoader
{
	/// <summary>
	/// The plugins of the last completed load, drafts included.
	/// </summary>
	IReadOnlyList<IPluginInfo> PluginInfos { get; }

	/// <summary>
	/// Raised when a load has the plugins' details, before their icons.
	/// </summary>
	event Action? Loaded;

	Task Load();

	/// <summary>
	/// Null when the user has no such plugin.
	/// </summary>
	Task<IPluginInfo?> LoadById(long id);
}
