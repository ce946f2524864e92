/*
 * Contract for looking up per-plugin settings by id, reordering by sort position, saving, and
 * signalling sorting changes.
 */
using System;

namespace Mobile.Domain.Plugin;

public interface IPluginsPersistenceService
{
	event Action? SortingChanged;

	PluginSettingsMemento GetMemento(long id);

	void Move(int fromSortOrder, int toSortOrder);

	void Save();
}
