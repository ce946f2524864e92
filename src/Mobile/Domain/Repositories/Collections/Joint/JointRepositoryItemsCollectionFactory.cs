/*
 * Presents several item sources as one read-only collection. The factory wraps the sources in a
 * private class that copies their flattened contents into an inner RepositoryItemsCollection and
 * forwards every event and query to it. Sources that are change notifiers are watched, and any
 * change in one of them rebuilds the whole copy. Dispose must be called to stop watching.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core.Container;
using Mobile.Domain.Application.Events;

namespace Mobile.Domain.Repositories.Collections.Joint;

[Export(InstanceKind.Single, typeof(IJointRepositoryItemsCollectionFactory))]
public sealed class JointRepositoryItemsCollectionFactory : IJointRepositoryItemsCollectionFactory
{
    public IJointRepositoryItemsCollection<T> Create<T>(params IEnumerable<T>[] sources)
    {
        return new JointRepositoryItemsCollection<T>(sources);
    }

    private sealed class JointRepositoryItemsCollection<T> : IJointRepositoryItemsCollection<T>, IRepositoryItemsChangedEventListener
    {
        private readonly IEnumerable<T>[] _sources;
        private readonly RepositoryItemsCollection<T> _items;

        public JointRepositoryItemsCollection(IEnumerable<T>[] sources)
        {
            _sources = sources;
            // The initial contents are the sources concatenated in argument order; for example,
            // sources [a, b] and [c] give a, b, c.
            _items = new RepositoryItemsCollection<T>(sources.SelectMany(source => source));

            // Only sources that implement IRepositoryItemsChangeNotifier are watched. A plain
            // enumerable is read at construction and at each rebuild, but never triggers a rebuild
            // itself.
            foreach (var notifier in sources.OfType<IRepositoryItemsChangeNotifier>())
            {
                notifier.ChangedEvent.AddListener(this, true);
            }
        }

        public int Count => _items.Count;
        public IEvent<IRepositoryItemsEventsListener<T>> ItemsEvents => _items.ItemsEvents;
        public IEvent<IRepositoryItemsChangedEventListener> ChangedEvent => _items.ChangedEvent;

        public event Action Cleared
        {
            add => _items.Cleared += value;
            remove => _items.Cleared -= value;
        }

        public event RepositoryItemsAddedEventHandler<T> ItemsAdded
        {
            add => _items.ItemsAdded += value;
            remove => _items.ItemsAdded -= value;
        }

        public event RepositoryItemsRemovedEventHandler<T> ItemsRemoved
        {
            add => _items.ItemsRemoved += value;
            remove => _items.ItemsRemoved -= value;
        }

        public event Action Changed
        {
            add => _items.Changed += value;
            remove => _items.Changed -= value;
        }

        public bool Contains(T item) => _items.Contains(item);

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void OnCollectionChanged()
        {
            // Rebuilds from every source, not only the changed one, because the notification
            // carries no details.
            _items.ReplaceWithNewItems(_sources.SelectMany(source => source));
        }

        public void Dispose()
        {
            // Detaches from the same notifiers that were subscribed in the constructor; otherwise
            // they keep calling OnCollectionChanged on this object.
            foreach (var notifier in _sources.OfType<IRepositoryItemsChangeNotifier>())
            {
                notifier.ChangedEvent.RemoveListener(this);
            }
        }
    }
}
