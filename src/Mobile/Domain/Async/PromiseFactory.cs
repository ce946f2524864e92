/*
 * Default IPromiseFactory, shared as one instance. It constructs a Promise directly from the given
 * token with no other setup.
 */
using System.Threading;
using Core.Container;

using Mobile.Domain.Promises;

namespace Mobile.Domain.Async;

[Export(InstanceKind.Single, typeof(IPromiseFactory))]
public sealed class PromiseFactory : IPromiseFactory
{
    public Promise<T> Create<T>(CancellationToken cancellationToken) where T : IPromiseResult
    {
        return new Promise<T>(cancellationToken);
    }
}
