/*
 * Contract for creating a mutable repository item collection of any element type.
 */
namespace Mobile.Domain.Repositories.Collections;

public interface IRepositoryItemsCollectionFactory
{
    IRepositoryItemsCollection<T> Create<T>();
}
