/*
 * Contract for a filtered, disposable item view, with Refresh for all items or for a single item.
 */
using System;

namespace Mobile.Domain.Repositories.Collections.Filtering;

public interface IFilteredRepositoryItemsCollection<T> : IRepositoryItems<T>, IDisposable
{
    void Refresh();
    void Refresh(T item);
}
