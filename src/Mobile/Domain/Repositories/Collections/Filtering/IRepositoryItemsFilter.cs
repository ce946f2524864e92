using System;

namespace Mobile.Domain.Repositories.Collections.Filtering;

public interface IRepositoryItemsFilter<in T>
{
    bool MatchesTheFilter(T item);

    /// <summary>
    /// Raised when the filter's rule changed, so that every item is to be checked again.
    /// </summary>
    event Action Changed;
}
