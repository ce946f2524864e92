/*
 * Handler types for batch add and remove notifications that carry the affected items.
 */
using System.Collections.Generic;

namespace Mobile.Domain.Repositories.Collections;

public delegate void RepositoryItemsAddedEventHandler<T>(IReadOnlyCollection<T> items);

public delegate void RepositoryItemsRemovedEventHandler<T>(IReadOnlyCollection<T> items);
