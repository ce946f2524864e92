/*
 * Hands out per-plugin settings, creating them on first request with every flag true. New entries
 * get a SortOrder of the current maximum plus one, starting at 1. Move reorders the SortOrder
 * values while holding a lock on the settings dictionary, as GetMemento also does. Changes stay in
 * memory until Save is called.
 */
using System;
using System.Linq;
using Core.Container;
using Core.Tools.Extensions;
using Mobile.Domain.Persistence;

namespace Mobile.Domain.Plugin;

[Export(InstanceKind.Single, typeof(IPluginsPersistenceService))]
public class PluginsPersistenceService : IPluginsPersistenceService
{
	#region Constructors

	public PluginsPersistenceService(PluginsMemento pluginsMemento, IPersistenceService persistenceService)
	{
		_pluginsMemento = pluginsMemento;
		_persistenceService = persistenceService;
	}

	#endregion

	public event Action? SortingChanged;

	public PluginSettingsMemento GetMemento(long id)
	{
		lock (_pluginsMemento.Settings)
		{
			if (_pluginsMemento.Settings.TryGetValue(id, out PluginSettingsMemento? memento))
			{
				// With stored orders 1, 2 and 0, the entry with 0 gets max(1,2,0)+1 = 3.
				if (memento.SortOrder == 0)
				{
					// if a plugin was added later, e.g., because it was restricted before,
					// we need to set the sort order for it.
					memento.SortOrder = GetNextAvailableSortOrder();
				}

				return memento;
			}

			PluginSettingsMemento newMemento = new()
			{
				IsEnabled = true,
				ShowInTradeTabs = true,
				ShowInSymbolOverviewTabs = true,
				ShowInSymbolOverviewEmbedded = true,
				SortOrder = GetNextAvailableSortOrder()
			};

			_pluginsMemento.Settings.Add(id, newMemento);

			return newMemento;
		}
	}

	public void Move(int fromSortOrder, int toSortOrder)
	{
		lock (_pluginsMemento.Settings)
		{
			// Moving up, for example from 4 to 2, sets the item at 4 to 2 and shifts the items at
			// 2 and 3 to 3 and 4.
			if (fromSortOrder > toSortOrder)
			{
				foreach (PluginSettingsMemento memento in _pluginsMemento.Settings.Values)
				{
					if (memento.SortOrder == fromSortOrder)
					{
						memento.SortOrder = toSortOrder;
					}
					else if (memento.SortOrder >= toSortOrder && memento.SortOrder < fromSortOrder)
					{
						memento.SortOrder += 1;
					}
				}
			}
			else
			{
				// Moving down, for example from 2 to 4, sets the item at 2 to 4 and shifts the
				// items at 3 and 4 to 2 and 3. Equal from and to values change nothing but still
				// raise SortingChanged.
				foreach (PluginSettingsMemento memento in _pluginsMemento.Settings.Values)
				{
					if (memento.SortOrder == fromSortOrder)
					{
						memento.SortOrder = toSortOrder;
					}
					else if (memento.SortOrder > fromSortOrder && memento.SortOrder <= toSortOrder)
					{
						memento.SortOrder -= 1;
					}
				}
			}
		}

		// Raised after the lock is released, so handlers run without holding it.
		SortingChanged.Raise();
	}

	public void Save()
	{
		// Starts the save without awaiting it; Move and GetMemento never save by themselves.
		_persistenceService.SaveMementoAsync<PluginsMemento>();
	}

	private int GetNextAvailableSortOrder()
	{
		// Only called from inside GetMemento's lock. An empty dictionary yields 1.
		var maxSort = _pluginsMemento.Settings.Count > 0 ? _pluginsMemento.Settings.Values.Max(s => s.SortOrder) : 0;
		return maxSort + 1;
	}

	private readonly PluginsMemento _pluginsMemento;
	private readonly IPersistenceService _persistenceService;
}
