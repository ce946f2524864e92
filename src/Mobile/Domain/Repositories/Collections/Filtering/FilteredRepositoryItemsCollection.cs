/*
 * Keeps a live subset of a source item set, holding only the items the filter accepts, and exposes
 * that subset's enumeration, count and events as its own. The constructor subscribes to the
 * filter's change notification, registers this object as a listener on the source's item events,
 * and then fills the subset once from the current source. Source additions, removals and clears
 * are mirrored one notification at a time. A filter change runs a full Refresh that first drops
 * items that no longer match, then adds matching source items that are missing. Dispose removes
 * both subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core.Tools.Performance;
using Mobile.Domain.Application.Events;
using Mobile.Domain.TestInstrumentation;

namespace Mobile.Domain.Repositories.Collections.Filtering
{
    public class FilteredRepositoryItemsCollection<T> : MemoryTrackingObject, IFilteredRepositoryItemsCollection<T>, IRepositoryItemsEventsListener<T>
    {
         private readonly IRepositoryItemsFilter<T> _filter;
         private readonly IRepositoryItemsCollection<T> _internalCollection;
         private readonly IRepositoryItems<T> _sourceItems;

         public FilteredRepositoryItemsCollection(
             IRepositoryItems<T> sourceItems, 
             IRepositoryItemsFilter<T> filter, 
             IRepositoryItemsCollectionFactory repositoryItemsCollectionFactory)
         {
             _sourceItems = sourceItems;
             _filter = filter;
             _internalCollection = repositoryItemsCollectionFactory.Create<T>();
             _filter.Changed += OnFilterChanged;
             // Registration comes before the initial fill, so additions reported by the source
             // from here on reach OnItemsAdded.
             _sourceItems.ItemsEvents.AddListener(this, true);
             InitializeInternalCollection();
         }

        public IEnumerator<T> GetEnumerator()
        {
            return _internalCollection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Handlers are attached straight to the internal collection, so these notifications are
        /// raised by it rather than by this wrapper.
        /// </summary>
        public event System.Action Cleared
        {
            add => _internalCollection.Cleared += value;
            remove => _internalCollection.Cleared -= value;
        }

        public int Count => _internalCollection.Count;

        public event RepositoryItemsAddedEventHandler<T> ItemsAdded
        {
            add => _internalCollection.ItemsAdded += value;
            remove => _internalCollection.ItemsAdded -= value;
        }

        public event RepositoryItemsRemovedEventHandler<T> ItemsRemoved
        {
            add => _internalCollection.ItemsRemoved += value;
            remove => _internalCollection.ItemsRemoved -= value;
        }

        public event System.Action Changed
        {
            add => _internalCollection.Changed += value;
            remove => _internalCollection.Changed -= value;
        }

        public IEvent<IRepositoryItemsEventsListener<T>> ItemsEvents => _internalCollection.ItemsEvents;

        public IEvent<IRepositoryItemsChangedEventListener> ChangedEvent => _internalCollection.ChangedEvent;

        /// <summary>
        /// Removal runs before addition, so the Contains checks in AddNewItems see the already
        /// pruned set.
        /// </summary>
        public void Refresh()
        {
            using (SystemTrace.Measure())
            {
                RemoveNotMatchedItems();
                AddNewItems();
            }
        }

        public bool Contains(T value)
        {
            return _internalCollection.Contains(value);
        }

        /// <summary>
        /// Re-checks one item against the filter. A contained item that no longer matches is
        /// removed, and an absent item that now matches is added. Items that are contained and
        /// still match, or absent and still fail, are left alone. Source membership is not checked
        /// here.
        /// </summary>
        public void Refresh(T item)
        {
            if (_internalCollection.Contains(item))
            {
                if (!_filter.MatchesTheFilter(item))
                    _internalCollection.Remove(item);
            }
            else
            {
                if (_filter.MatchesTheFilter(item))
                    _internalCollection.Add(item);
            }
        }

        void IRepositoryItemsEventsListener<T>.OnCollectionCleared()
        {
            _internalCollection.Clear();
        }

        void IRepositoryItemsEventsListener<T>.OnItemsAdded(IReadOnlyCollection<T> items)
        {
            // Already present items are skipped, so a repeated add notification for the same item
            // does not insert it twice.
            var filteredItems = items.Where(_filter.MatchesTheFilter).Where(sourceItem => !_internalCollection.Contains(sourceItem)).ToArray();
            _internalCollection.AddRange(filteredItems);
        }

        void IRepositoryItemsEventsListener<T>.OnItemsRemoved(IReadOnlyCollection<T> items)
        {
            // Removals are forwarded without filtering or Contains checks, so RemoveRange can
            // receive items that were never admitted.
            _internalCollection.RemoveRange(items);
        }

        private void AddNewItems()
        {
            using (SystemTrace.Measure())
            {
                var sourceItemsNotPresentInInternalCollection = _sourceItems.Where(sourceItem =>
                    _filter.MatchesTheFilter(sourceItem) && !_internalCollection.Contains(sourceItem)).ToArray();

                _internalCollection.AddRange(sourceItemsNotPresentInInternalCollection);
            }
        }

        private void RemoveNotMatchedItems()
        {
            using (SystemTrace.Measure())
            {
                // ToArray takes a snapshot first, because RemoveRange changes the collection that
                // this query enumerates.
                var internalItemsNotMatchingTheFilter = _internalCollection
                    .Where(internalItem => !_filter.MatchesTheFilter(internalItem)).ToArray();

                _internalCollection.RemoveRange(internalItemsNotMatchingTheFilter);
            }
        }

        private void OnFilterChanged()
        {
            Refresh();
        }

        private void InitializeInternalCollection()
        {
            IReadOnlyCollection<T> filteredSourceItems;

            using (SystemTrace.Measure("Where"))
                filteredSourceItems = _sourceItems.Where(_filter.MatchesTheFilter).ToArray();

            using (SystemTrace.Measure("AddRange"))
                _internalCollection.AddRange(filteredSourceItems);
        }

        public virtual void Dispose()
        {
            // Unsubscribing from both the source and the filter stops them from keeping this
            // instance alive and from calling into it after disposal.
            _sourceItems.ItemsEvents.RemoveListener(this);
            _filter.Changed -= OnFilterChanged;
        }
    }
}
