/*
 * Builds filtered views over a repository item source. Each view is given the injected
 * IRepositoryItemsCollectionFactory as well.
 */
using Core.Container;

namespace Mobile.Domain.Repositories.Collections.Filtering;

[Export(InstanceKind.Single, typeof(IFilteredRepositoryItemsCollectionFactory))]
public sealed class FilteredRepositoryItemsCollectionFactory : IFilteredRepositoryItemsCollectionFactory
{
    private readonly IRepositoryItemsCollectionFactory _repositoryItemsCollectionFactory;

    public FilteredRepositoryItemsCollectionFactory(IRepositoryItemsCollectionFactory repositoryItemsCollectionFactory)
    {
        _repositoryItemsCollectionFactory = repositoryItemsCollectionFactory;
    }

    /// <summary>
    /// Returns a new collection on every call; it is IDisposable through
    /// IFilteredRepositoryItemsCollection, so the caller must dispose it.
    /// </summary>
    public IFilteredRepositoryItemsCollection<T> CreateUpdatable<T>(IRepositoryItems<T> sourceItems, IRepositoryItemsFilter<T> filter)
    {
        return new FilteredRepositoryItemsCollection<T>(sourceItems, filter, _repositoryItemsCollectionFactory);
    }
}
