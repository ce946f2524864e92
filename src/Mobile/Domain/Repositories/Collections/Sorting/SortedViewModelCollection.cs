/*
 * Mirrors a repository item source as view models kept sorted by the comparer. It listens to the
 * source's item events and makes one view model per added item. For each removed item it removes
 * and disposes that item's view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Mobile.Domain.Repositories.Collections.Sorting;

public sealed class SortedViewModelCollection<TItem, TViewModel> : ObservableCollection<TViewModel>, IDisposable,
    IRepositoryItemsEventsListener<TItem>
{
    private readonly IRepositoryItems<TItem> _items;
    private readonly Func<TItem, TViewModel> _viewModelFactory;
    private readonly IComparer<TViewModel> _comparer;
    /// <summary>
    /// Item and view model pairs in arrival order; removal finds an item's view model here.
    /// </summary>
    private readonly List<(TItem Item, TViewModel ViewModel)> _viewModels = new();

    public SortedViewModelCollection(IRepositoryItems<TItem> items, Func<TItem, TViewModel> viewModelFactory,
        IComparer<TViewModel> comparer)
    {
        _items = items;
        _viewModelFactory = viewModelFactory;
        _comparer = comparer;
        _items.ItemsEvents.AddListener(this, true);
        OnItemsAdded(new List<TItem>(items));
    }

    public void OnItemsAdded(IReadOnlyCollection<TItem> items)
    {
        foreach (var item in items)
        {
            var viewModel = _viewModelFactory(item);
            _viewModels.Add((item, viewModel));
            var index = 0;

            // Linear scan past every element that compares less than or equal, so equal view
            // models keep arrival order: with existing keys [1, 3, 3], a new 3 goes to index 3.
            while (index < Count && _comparer.Compare(this[index], viewModel) <= 0)
            {
                index++;
            }

            Insert(index, viewModel);
        }
    }

    public void OnItemsRemoved(IReadOnlyCollection<TItem> items)
    {
        foreach (var item in items)
        {
            var index = _viewModels.FindIndex(pair => EqualityComparer<TItem>.Default.Equals(pair.Item, item));

            if (index >= 0)
            {
                var viewModel = _viewModels[index].ViewModel;
                _viewModels.RemoveAt(index);
                Remove(viewModel);
                (viewModel as IDisposable)?.Dispose();
            }
        }
    }

    public void OnCollectionCleared()
    {
        // ConvertAll copies the items first, because OnItemsRemoved deletes from _viewModels while
        // it runs.
        OnItemsRemoved(_viewModels.ConvertAll(pair => pair.Item));
    }

    public void Dispose()
    {
        // Unsubscribes before emptying, so no source event arrives during teardown.
        _items.ItemsEvents.RemoveListener(this);
        OnCollectionCleared();
    }
}
