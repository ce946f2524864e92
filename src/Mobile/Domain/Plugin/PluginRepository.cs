/*
 * Keeps a UI-thread collection of non-draft plugins in step with the plugin loader and with server
 * events. It also exposes a filtered view of the enabled plugins. Full loads run at construction
 * when a user is already logged in, on each login, and on access changes that include a Web
 * algorithm. Their results are diff-synced into the collection and mark the repository ready.
 * Single-plugin change events and id lookups fetch one plugin and then add, update or remove it.
 * Loads from the constructor, login and server events are skipped unless ShowWebviewPlugins is
 * set, and Dispose drops every subscription.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Core.Container;
using Core.Protobuf.Social;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Threading;
using Core.Tools.Threading.Asserts;
using Mobile.Domain.Application.Configuration;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Connection;
using Mobile.Domain.Repositories.Collections;
using Mobile.Domain.Repositories.Collections.Filtering;

namespace Mobile.Domain.Plugin
{
	[Export(InstanceKind.Single, typeof(IPluginRepository))]
	public sealed class PluginRepository : ReadyStatusProviderBase, IPluginRepository
	{
		#region Constructors and destructors

		public PluginRepository(
			IPluginLoader pluginLoader,
			IFilteredRepositoryItemsCollectionFactory filteredRepositoryItemsCollectionFactory,
			ICIdCommunicator cIdCommunicator,
			ICIdMainConnectionStatusProvider cIdMainConnectionStatusProvider,
			IBuildConfiguration buildConfiguration)
			: base(ThreadKind.UserInterface)
		{
			_pluginLoader = pluginLoader;
			_repositoryItems = new RepositoryItemsCollection<IPluginInfo>(ThreadKind.UserInterface);
			// EnabledPlugins is built over _repositoryItems using EnabledPluginsFilter, and it is
			// disposed in Dispose.
			_enabledItems = filteredRepositoryItemsCollectionFactory.CreateUpdatable<IPluginInfo>(_repositoryItems, new EnabledPluginsFilter());
			_cIdMainConnectionStatusProvider = cIdMainConnectionStatusProvider;
			_buildConfiguration = buildConfiguration;

			// reload plugins on access changes
			_changeSubscription = cIdCommunicator.RegisterCallback<ProtoSLAlgoAccessChangeEvent>(HandleAlgoAccessChange);

			// handle algo has changes events
			_hasChangesSubscription = cIdCommunicator.RegisterCallback<ProtoSLAlgoHasChangesEvent>(HandleAlgoHasChanges);

			// Covers a user who is already logged in when this singleton is built; later logins
			// reach OnUserLoggedIn instead.
			if (_buildConfiguration.ShowWebviewPlugins && _cIdMainConnectionStatusProvider.LoggedInUser != null)
			{
				_pluginLoader.Load();
			}

			_pluginLoader.Loaded += OnPluginsLoaded;
			_cIdMainConnectionStatusProvider.LoggedIn += OnUserLoggedIn;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Returns the cached plugin if there is one. Otherwise it fetches the plugin and caches it
		/// if found and not a draft. Returns null when the loader finds nothing.
		/// </summary>
		public async Task<IPluginInfo?> GetOrLoadById(long id)
		{
			// Checks the cached collection first, and only a miss goes to the loader.
			var plugin = Plugins.FirstOrDefault(p => p.Id == id);
			if (plugin != null)
			{
				return plugin;
			}

			var loadedPlugin = await _pluginLoader.LoadById(id);

			// Drafts are returned to the caller but never cached, so a later call for the same
			// draft id fetches it again.
			if (loadedPlugin != null && !loadedPlugin.IsDraft)
			{
				_repositoryItems.Add(loadedPlugin);
			}

			return loadedPlugin;
		}

		#endregion

		#region Public properties

		public IRepositoryItems<IPluginInfo> Plugins => _repositoryItems;

		public IRepositoryItems<IPluginInfo> EnabledPlugins => _enabledItems;

		#endregion

		public void Add(IPluginInfo plugin)
		{
			// The collection is created for ThreadKind.UserInterface, so additions must come from that
			// thread.
			ThreadAssert.AlwaysThreadIs(ThreadKind.UserInterface);

			_repositoryItems.Add(plugin);
		}

		private void HandleAlgoAccessChange(ProtoSLAlgoAccessChangeEvent eventArgs, string cmdId)
		{
			if (!_buildConfiguration.ShowWebviewPlugins)
			{
				return;
			}

			// An empty access list causes no reload.
			if (eventArgs.Access.Count == 0)
			{
				_logger.Info("Plugin access changed via AlgoAccessChangeEvent. Ignoring empty access list");
				return;
			}

			// Reloads only when at least one entry is a Web algorithm. A list with one Web and one
			// non-Web entry reloads, while a list of only non-Web entries does not.
			if (eventArgs.Access.All(x => x.AlgorithmType != ProtoSLAlgoType.Web))
			{
				// Algo access change via AlgoAccessChangeEvent affects all platforms, regardless of the AlgorithmType
				// Only load Web plugins
				_logger.Info("Plugin access changed via AlgoAccessChangeEvent. Ignoring non-web plugin access");
				return;
			}

			_logger.Info("Plugin access changed via AlgoAccessChangeEvent. Reloading plugins");
			// The results arrive through the Loaded event in OnPluginsLoaded, not through this
			// call.
			_pluginLoader.Load();
		}

		/// <summary>
		/// Runs as an async void callback, so the communicator does not wait for the fetch to
		/// finish.
		/// </summary>
		private async void HandleAlgoHasChanges(ProtoSLAlgoHasChangesEvent eventArgs, string cmdId)
		{
			if (!_buildConfiguration.ShowWebviewPlugins)
			{
				return;
			}

			var changedPlugin = await _pluginLoader.LoadById(eventArgs.AlgorithmId);
			// A failed lookup leaves the collection unchanged.
			if (changedPlugin == null)
			{
				return;
			}

			var existingPlugin = _repositoryItems.FirstOrDefault(p => p.Id == eventArgs.AlgorithmId);

			// Plugin was not loaded, e.g., because it is a draft or the user has no access
			if (existingPlugin == null)
			{
				// A newly visible non-draft plugin is added, while an uncached draft stays out.
				if (!changedPlugin.IsDraft)
				{
					_repositoryItems.Add(changedPlugin);
				}

				return;
			}

			// If draft
			if (changedPlugin.IsDraft)
			{
				// A cached plugin that has become a draft is removed.
				_repositoryItems.Remove(existingPlugin);
			}
			// else update it
			else
			{
				// The cached instance is kept, and UpdateFrom is called on it with the fetched
				// data.
				existingPlugin.UpdateFrom(changedPlugin);
			}
		}

		/// <summary>
		/// Drafts are filtered out before syncing, and items are matched by Id; for each matched
		/// pair the lambda calls UpdateFrom.
		/// </summary>
		private void OnPluginsLoaded()
		{
			// Only add loaded plugins to the repository.
			//
			// Plugins without access do not get loaded.
			_repositoryItems.DiffSyncItems(_pluginLoader.PluginInfos.Where(pluginInfo => !pluginInfo.IsDraft), plugin => plugin.Id, (plugin, existingPlugin) => plugin.UpdateFrom(existingPlugin));
			// Nothing in this class sets IsReady back to false, so it stays true after the first
			// completed load.
			IsReady = true;
		}

		private void OnUserLoggedIn(CIdLoggedInEventArgs args)
		{
			_logger.Info($"User logged in with UserId {args.UserProfile.UserId}. Reloading plugins.");

			// Clearing first means the collection stays empty after login when ShowWebviewPlugins
			// is off.
			_repositoryItems.Clear();

			if (_buildConfiguration.ShowWebviewPlugins)
			{
				_pluginLoader.Load();
			}
		}

		/// <summary>
		/// Unsubscribes both events, disposes both server callback registrations and disposes the
		/// filtered view.
		/// </summary>
		public void Dispose()
		{
			_pluginLoader.Loaded -= OnPluginsLoaded;
			_cIdMainConnectionStatusProvider.LoggedIn -= OnUserLoggedIn;
			_changeSubscription.Dispose();
			_hasChangesSubscription.Dispose();
			_enabledItems.Dispose();
		}

		#region Private Readonly Fields

		private readonly IBuildConfiguration _buildConfiguration;
		private readonly IDisposable _changeSubscription;
		private readonly ICIdMainConnectionStatusProvider _cIdMainConnectionStatusProvider;
		private readonly IFilteredRepositoryItemsCollection<IPluginInfo> _enabledItems;
		private readonly IDisposable _hasChangesSubscription;
		private readonly IPluginLoader _pluginLoader;
		private readonly RepositoryItemsCollection<IPluginInfo> _repositoryItems;

		#endregion

		#region Static Fields

		private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(PluginRepository));

		#endregion
	}
}
