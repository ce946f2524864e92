namespace Mobile.Domain.Repositories.Collections.Filtering;

public interface IFilteredRepositoryItemsCollectionFactory
{
    /// <summary>
    /// A collection of the source's items that pass the filter, kept up to date with the source.
    /// </summary>
    IFilteredRepositoryItemsCollection<T> CreateUpdatable<T>(IRepositoryItems<T> sourceItems, IRepositoryItemsFilter<T> filter);
}
