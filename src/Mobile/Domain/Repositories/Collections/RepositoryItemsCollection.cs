/*
 * A list of repository items bound to one thread, with a count dictionary kept beside it for fast
 * membership tests and notifications sent through two channels: delegate events and Event listener
 * objects. Public mutations assert the thread, change the list, then update the dictionary, then
 * call the virtual OnItems hooks, which send per-item notifications before the general Changed
 * one. ReplaceWithNewItems and DiffSyncItems call the Raise helpers directly and raise a single
 * Changed at the end. Subclasses can override the hooks to alter what is raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Mobile.Domain.Application.Events;
using Core.Tools.Extensions;
using Core.Tools.Performance;
using Core.Tools.Threading;
using Core.Tools.Threading.Asserts;

namespace Mobile.Domain.Repositories.Collections;

public class RepositoryItemsCollection<T> : IRepositoryItemsCollection<T>
{
    private readonly Event<IRepositoryItemsChangedEventListener> _changedEvent;
    private readonly List<T> _internalCollection;
    /// <summary>
    /// Maps each item to how many times it occurs in _internalCollection, so duplicates are tracked
    /// and Contains is a hash lookup rather than a list scan; adding A twice gives A→2, removing
    /// one A leaves A→1.
    /// </summary>
    private readonly Dictionary<T, int> _internalDictionary;
    private readonly Event<IRepositoryItemsEventsListener<T>> _itemsEvents;
    
    /// <summary>
    /// The thread the assertions in the public members check against; it is also handed to both
    /// Event instances.
    /// </summary>
    protected readonly ThreadKind ThreadKind;

    public RepositoryItemsCollection(ThreadKind threadKind = ThreadKind.UserInterface)
        : this(Array.Empty<T>(), threadKind)
    {
    }

    private readonly List<RepositoryItemsAddedEventHandler<T>> _addEventListeners =
        new List<RepositoryItemsAddedEventHandler<T>>();

    private readonly List<RepositoryItemsRemovedEventHandler<T>> _removeEventListeners =
        new List<RepositoryItemsRemovedEventHandler<T>>();

    public RepositoryItemsCollection(IEnumerable<T> items, ThreadKind threadKind = ThreadKind.UserInterface)
    {
        ThreadKind = threadKind;
        // The input is copied into a new list and the dictionary is built from that same copy, so
        // counts match the list; the constructor raises no notifications.
        _internalCollection = items.ToList();
        _internalDictionary = new Dictionary<T, int>();
        AddRangeToInternalDictionary(_internalCollection);

        _itemsEvents = new Event<IRepositoryItemsEventsListener<T>>(ThreadKind, true);
        _changedEvent = new Event<IRepositoryItemsChangedEventListener>(ThreadKind, true);
    }

    public bool IsReadOnly => false;

    public event Action Cleared;

    public event RepositoryItemsAddedEventHandler<T> ItemsAdded
    {
        add
        {
            // Handlers are kept in a list rather than a delegate field so subscription can be
            // thread-checked and the raise helpers can dispatch over a snapshot.
            ThreadAssert.AlwaysThreadIs(ThreadKind);
            _addEventListeners.Add(value);
        }

        remove
        {
            ThreadAssert.AlwaysThreadIs(ThreadKind);
            _addEventListeners.Remove(value);
        }
    }

    public event RepositoryItemsRemovedEventHandler<T> ItemsRemoved
    {
        add
        {
            ThreadAssert.AlwaysThreadIs(ThreadKind);
            _removeEventListeners.Add(value);
        }

        remove
        {
            ThreadAssert.AlwaysThreadIs(ThreadKind);
            _removeEventListeners.Remove(value);
        }
    }

    public event Action Changed;

    public IEvent<IRepositoryItemsEventsListener<T>> ItemsEvents => _itemsEvents;
    public IEvent<IRepositoryItemsChangedEventListener> ChangedEvent => _changedEvent;

    public void Remove(T item)
    {
        ThreadAssert.AlwaysThreadIs(ThreadKind);

        // List.Remove drops only the first equal occurrence, matching the single decrement in
        // RemoveFromInternalDictionary; nothing is raised when the item was absent.
        var isRemovedActually = _internalCollection.Remove(item);
        RemoveFromInternalDictionary(item);

        if (isRemovedActually)
        {
            OnItemsRemoved(new[] { item }, true);
        }
    }

    public int Count
    {
        get
        {
            ThreadAssert.AlwaysThreadIs(ThreadKind);
            return _internalCollection.Count;
        }
    }

    public IEnumerator<T> GetEnumerator()
    {
        ThreadAssert.AlwaysThreadIs(ThreadKind);
        // Hands out the list's own enumerator, so the thread is checked only when enumeration
        // starts, and changing the collection mid-loop makes List throw InvalidOperationException.
        return _internalCollection.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void AddRange(IEnumerable<T> newItems)
    {
        ThreadAssert.AlwaysThreadIs(ThreadKind);

        // Materialising once means a lazy sequence is enumerated a single time and the same array
        // feeds the list, the dictionary and the listeners.
        var actuallyAddedItems = newItems.ToArray();

        if (actuallyAddedItems.Length == 0)
        {
            return;
        }

        _internalCollection.AddRange(actuallyAddedItems);
        AddRangeToInternalDictionary(actuallyAddedItems);

        OnItemsAdded(actuallyAddedItems);
    }

    public void RemoveRange(IEnumerable<T> oldItems)
    {
        ThreadAssert.AlwaysThreadIs(ThreadKind);

        var actuallyRemovedItems = new List<T>();

        // Each element removes one occurrence: passing A twice when the list holds one A removes
        // it once and reports it once, since the second List.Remove returns false.
        foreach (var item in oldItems)
        {
            var isRemovedActually = _internalCollection.Remove(item);

            if (isRemovedActually)
            {
                actuallyRemovedItems.Add(item);
            }

            RemoveFromInternalDictionary(item);
        }

        if (actuallyRemovedItems.Count == 0)
        {
            return;
        }

        OnItemsRemoved(actuallyRemovedItems.ToArray(), true);
    }

    public void Add(T item)
    {
        // Goes through AddRange so a single item gets the same thread check, bookkeeping and
        // notifications.
        AddRange(item.AsArray());
    }

    public void Clear()
    {
        ThreadAssert.AlwaysThreadIs(ThreadKind);

        // Snapshot taken before clearing so ItemsRemoved receives the former contents; Changed is
        // suppressed there and raised once by OnItemsCleared, and the events fire even when the
        // collection was already empty.
        var removedItems = _internalCollection.ToArray();

        _internalCollection.Clear();
        _internalDictionary.Clear();

        OnItemsRemoved(removedItems, false);
        OnItemsCleared();
    }

    public bool Contains(T item)
    {
        ThreadAssert.AlwaysThreadIs(ThreadKind);
        // The guard avoids the ArgumentNullException that Dictionary.ContainsKey throws for a null
        // key.
        return item is null
            ? false
            : _internalDictionary.ContainsKey(item);
    }

    /// <summary>
    /// Linear scan of the list returning the first matching position, or -1.
    /// </summary>
    public int IndexOf(T item)
    {
        ThreadAssert.AlwaysThreadIs(ThreadKind);
        return _internalCollection.IndexOf(item);
    }

    public T GetByIndex(int index)
    {
        ThreadAssert.AlwaysThreadIs(ThreadKind);
        return _internalCollection[index];
    }

    /// <summary>
    /// ItemsRemoved is raised even when nothing was held, ItemsAdded only for a non-empty
    /// replacement, and Changed exactly once afterwards; the virtual hooks are bypassed.
    /// </summary>
    public void ReplaceWithNewItems(IEnumerable<T> newItems)
    {
        ThreadAssert.AlwaysThreadIs(ThreadKind);

        var newItemsArray = newItems.ToArray();
        var removedItems = _internalCollection.ToArray();

        _internalCollection.Clear();
        _internalDictionary.Clear();

        RaiseItemsRemoved(removedItems);

        if (newItemsArray.Length != 0)
        {
            _internalCollection.AddRange(newItemsArray);
            AddRangeToInternalDictionary(newItemsArray);
            RaiseItemsAdded(newItemsArray);
        }

        RaiseChanged();
    }

    /// <summary>
    /// Matches items by key: for current [A1, B1] and new [B2, C2] keyed by letter, updater(B1, B2)
    /// runs, A1 is removed and C2 appended, leaving [B1, C2]; updated items keep their old
    /// instances and positions.
    /// </summary>
    public void DiffSyncItems<TProp>(IEnumerable<T> newItems, Func<T, TProp> keySelector, Action<T, T> updater)
    {
        ThreadAssert.AlwaysThreadIs(ThreadKind);

        var newItemsArray = newItems.ToArray();
        // ToDictionary throws if two new items share a key, and likewise for current items below;
        // both happen before any mutation, so the collection is left unchanged.
        var deltaDictionary = newItemsArray.ToDictionary(keySelector);

        var currentItems = _internalCollection.ToArray();

        var removedItems = new List<T>();
        var insertedItems = new List<T>();
        var updatedItems = new List<(T, T)>();

        foreach (var oldItem in currentItems)
        {
            var itemKey = keySelector(oldItem);
            var otherItemFound = deltaDictionary.TryGetValue(itemKey, out var newItem);

            if (otherItemFound)
            {
                updatedItems.Add((oldItem, newItem));
                continue;
            }

            removedItems.Add(oldItem);
        }

        var workingCollectionDictionary = currentItems.ToDictionary(keySelector);

        foreach (var item in newItemsArray)
        {
            var itemKey = keySelector(item);

            if (!workingCollectionDictionary.ContainsKey(itemKey))
            {
                insertedItems.Add(item);
            }
        }

        // Updates run before removals and insertions and raise no per-item notification; they
        // count toward Changed, so syncing against an identical non-empty list still raises
        // Changed.
        foreach (var (workingItem, otherItem) in updatedItems)
        {
            updater(workingItem, otherItem);
        }

        if (removedItems.Count > 0)
        {
            foreach (var item in removedItems)
            {
                _internalCollection.Remove(item);
                RemoveFromInternalDictionary(item);
            }

            RaiseItemsRemoved(removedItems);
        }

        if (insertedItems.Count > 0)
        {
            _internalCollection.AddRange(insertedItems);
            AddRangeToInternalDictionary(insertedItems);
            RaiseItemsAdded(insertedItems);
        }

        if (removedItems.Count > 0 || insertedItems.Count > 0 || updatedItems.Count > 0)
        {
            RaiseChanged();
        }
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        ThreadAssert.AlwaysThreadIs(ThreadKind);
        _internalCollection.CopyTo(array, arrayIndex);
    }

    private void RemoveFromInternalDictionary(T item)
    {
        // An absent item yields a count of 0 and falls through to Remove, which is then a no-op;
        // checked turns counter overflow into an exception.
        _internalDictionary.TryGetValue(item, out var count);

        if (count > 1)
        {
            _internalDictionary[item] = checked(count - 1);
        }
        else
        {
            _internalDictionary.Remove(item);
        }
    }

    private void AddToInternalDictionary(T item)
    {
        // GetValueRefOrAddDefault returns a reference to the value slot, inserting 0 when the key
        // is new, so the count is set with one hash lookup.
        ref var count = ref CollectionsMarshal.GetValueRefOrAddDefault(_internalDictionary, item, out var exists);
        count = exists ? checked(count + 1) : 1;
    }

    private void AddRangeToInternalDictionary(IEnumerable<T> items)
    {
        foreach (var item in items)
        {
            ref var count = ref CollectionsMarshal.GetValueRefOrAddDefault(_internalDictionary, item, out var exists);
            count = exists ? checked(count + 1) : 1;
        }
    }

    /// <summary>
    /// List.InsertRange rejects an index outside 0..Count before the dictionary is touched.
    /// </summary>
    public void InsertRange(int index, IEnumerable<T> newItems)
    {
        ThreadAssert.AlwaysThreadIs(ThreadKind);

        var itemsArray = newItems.ToArray();

        if (itemsArray.Length == 0)
        {
            return;
        }

        _internalCollection.InsertRange(index, itemsArray);
        AddRangeToInternalDictionary(itemsArray);
        OnItemsAdded(itemsArray);
    }

    public void RemoveAt(int index)
    {
        RemoveRange(index, 1);
    }

    public void RemoveRange(int index, int count)
    {
        ThreadAssert.AlwaysThreadIs(ThreadKind);

        // Skip and Take clamp to the items present: with five items, index 3 and count 10 give two
        // items, so RemoveRange(3, 2) runs; an index at or past the end gives none and returns
        // silently.
        var itemsArray = _internalCollection.Skip(index).Take(count).ToArray();

        if (itemsArray.Length == 0)
        {
            return;
        }

        _internalCollection.RemoveRange(index, itemsArray.Length);

        foreach (var item in itemsArray)
        {
            RemoveFromInternalDictionary(item);
        }

        OnItemsRemoved(itemsArray, true);
    }

    protected virtual void OnItemsCleared()
    {
        RaiseCleared();
        RaiseChanged();
    }

    protected virtual void OnItemsAdded(IReadOnlyCollection<T> newItems)
    {
        RaiseItemsAdded(newItems);
        RaiseChanged();
    }

    /// <summary>
    /// Clear passes false so that Changed is raised only once, from OnItemsCleared.
    /// </summary>
    protected virtual void OnItemsRemoved(IReadOnlyCollection<T> actuallyRemovedItems, bool raiseChanged)
    {
        RaiseItemsRemoved(actuallyRemovedItems);

        if (raiseChanged)
        {
            RaiseChanged();
        }
    }

    private void RaiseItemsAdded(IReadOnlyCollection<T> newItems)
    {
        // Dispatching over a snapshot lets a handler subscribe or unsubscribe during the raise
        // without modifying the list being enumerated; delegate handlers run before listener
        // objects.
        foreach (var handler in _addEventListeners.ToArray())
        {
            handler(newItems);
        }

        _itemsEvents.ForEachListener(listener => listener.OnItemsAdded(newItems));
    }

    private void RaiseItemsRemoved(IReadOnlyCollection<T> actuallyRemovedItems)
    {
        foreach (var handler in _removeEventListeners.ToArray())
        {
            handler(actuallyRemovedItems);
        }

        _itemsEvents.ForEachListener(listener => listener.OnItemsRemoved(actuallyRemovedItems));
    }

    private void RaiseCleared()
    {
        // The using scope spans both the Cleared event and the listener calls, so the measurement
        // covers the whole dispatch.
        using var systemTrace = SystemTrace.Measure();

        Cleared.Raise();
        _itemsEvents.ForEachListener(listener => listener.OnCollectionCleared());
    }

    private void RaiseChanged()
    {
        // Delegate subscribers to Changed are notified before the ChangedEvent listeners.
        using var systemTrace = SystemTrace.Measure();

        Changed.Raise();
        _changedEvent.ForEachListener(listener => listener.OnCollectionChanged());
    }
}
