using System;
using System.Collections.Generic;

namespace Mobile.Domain.Repositories.Collections.Sorting;

public interface IViewModelCollectionFactory
{
    /// <summary>
    /// A view model for each item, kept in the comparer's order as the items change; disposing the
    /// collection disposes the view models.
    /// </summary>
    SortedViewModelCollection<TItem, TViewModel> CreateSorted<TItem, TViewModel>(IRepositoryItems<TItem> items,
        Func<TItem, TViewModel> viewModelFactory, IComparer<TViewModel> comparer);
}
