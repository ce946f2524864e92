using System;

namespace Mobile.Domain.Promises;

/// <summary>
/// A result that arrives once. Subscribe through the PromiseExtensions helpers.
/// </summary>
public interface IPromise<T> where T : IPromiseResult
{
    bool IsCompleted { get; }
    T Result { get; }

    /// <summary>
    /// Raised once with the result. A handler added after completion is called at once; a
    /// cancelled promise calls none.
    /// </summary>
    event Action<T> Completed;
}
