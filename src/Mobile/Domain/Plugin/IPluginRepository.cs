using System;
using System.Threading.Tasks;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.Repositories.Collections;

namespace Mobile.Domain.Plugin;

/// <summary>
/// The signed-in user's web plugins, drafts left out; used on the UI thread. Ready after the first
/// load.
/// </summary>
public interface IPluginRepository : IReadyStatusProviderExtended, IDisposable
{
	IRepositoryItems<IPluginInfo> Plugins { get; }

	/// <summary>
	/// The plugins enabled in their settings.
	/// </summary>
	IRepositoryItems<IPluginInfo> EnabledPlugins { get; }

	Task<IPluginInfo?> GetOrLoadById(long id);

	void Add(IPluginInfo plugin);
}
