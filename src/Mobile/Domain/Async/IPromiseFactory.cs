/*
 * Creates promises for a result type T, each bound to a cancellation token.
 */
using System.Threading;

using Mobile.Domain.Promises;

namespace Mobile.Domain.Async;

public interface IPromiseFactory
{
    Promise<T> Create<T>(CancellationToken cancellationToken) where T : IPromiseResult;
}
