/*
 * Contract for a mutable item collection with single and batch add and remove, and clearing.
 */
using System.Collections.Generic;

namespace Mobile.Domain.Repositories.Collections;

public interface IRepositoryItemsCollection<T> : IRepositoryItems<T>
{
    void Add(T item);
    void AddRange(IEnumerable<T> newItems);
    void Remove(T item);
    void RemoveRange(IEnumerable<T> oldItems);
    void Clear();
}
