/*
 * Listener contract for batched additions, batched removals and clearing of the whole collection.
 */
using System.Collections.Generic;

namespace Mobile.Domain.Repositories.Collections;

public interface IRepositoryItemsEventsListener<T>
{
    void OnItemsAdded(IReadOnlyCollection<T> items);
    void OnItemsRemoved(IReadOnlyCollection<T> items);
    void OnCollectionCleared();
}
