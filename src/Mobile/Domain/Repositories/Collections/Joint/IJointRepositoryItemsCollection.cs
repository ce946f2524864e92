using System;

namespace Mobile.Domain.Repositories.Collections.Joint;

/// <summary>
/// The items of several sources one after another, following their changes until disposed.
/// </summary>
public interface IJointRepositoryItemsCollection<T> : IRepositoryItems<T>, IDisposable
{
}
