/*
 * Creates sorted view model collections. Each call returns a new SortedViewModelCollection that
 * subscribes to the items at once and must be disposed by the caller.
 */
using System;
using System.Collections.Generic;
using Core.Container;

namespace Mobile.Domain.Repositories.Collections.Sorting;

[Export(InstanceKind.Single, typeof(IViewModelCollectionFactory))]
public sealed class ViewModelCollectionFactory : IViewModelCollectionFactory
{
    public SortedViewModelCollection<TItem, TViewModel> CreateSorted<TItem, TViewModel>(IRepositoryItems<TItem> items,
        Func<TItem, TViewModel> viewModelFactory, IComparer<TViewModel> comparer)
    {
        return new SortedViewModelCollection<TItem, TViewModel>(items, viewModelFactory, comparer);
    }
}
