using System;
using System.Collections.Generic;
using Mobile.Domain.Application.Events;

namespace Mobile.Domain.Repositories.Collections;

/// <summary>
/// A read-only view of a repository's items with their change events.
/// </summary>
public interface IRepositoryItems<T> : IEnumerable<T>, IRepositoryItemsChangeNotifier
{
    int Count { get; }
    bool Contains(T item);

    event Action Cleared;
    event RepositoryItemsAddedEventHandler<T> ItemsAdded;
    event RepositoryItemsRemovedEventHandler<T> ItemsRemoved;
    event Action Changed;

    IEvent<IRepositoryItemsEventsListener<T>> ItemsEvents { get; }
}
