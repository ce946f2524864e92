/*
 * Default collection factory: each Create call returns a new RepositoryItemsCollection of the
 * requested type.
 */
using Core.Container;

namespace Mobile.Domain.Repositories.Collections;

[Export(InstanceKind.Single, typeof(IRepositoryItemsCollectionFactory))]
public sealed class RepositoryItemsCollectionFactory : IRepositoryItemsCollectionFactory
{
    public IRepositoryItemsCollection<T> Create<T>()
    {
        return new RepositoryItemsCollection<T>();
    }
}
