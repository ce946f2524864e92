using System.Threading;
using Core.Container;

namespace Mobile.Domain.Promises;

[Export(InstanceKind.Single, typeof(IPromiseFactory))]
public sealed class PromiseFactory : IPromiseFactory
{
    public Promise<T> Create<T>(CancellationToken cancellationToken) where T : IPromiseResult
    {
        return new Promise<T>(cancellationToken);
    }
}
