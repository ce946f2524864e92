using System.Collections.Generic;

namespace Mobile.Domain.Repositories.Collections.Joint;

public interface IJointRepositoryItemsCollectionFactory
{
    /// <summary>
    /// Sources that notify changes (repository collections) are followed.
    /// </summary>
    IJointRepositoryItemsCollection<T> Create<T>(params IEnumerable<T>[] sources);
}
