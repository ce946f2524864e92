using System.Threading;

namespace Mobile.Domain.Promises;

public interface IPromiseFactory
{
    Promise<T> Create<T>(CancellationToken cancellationToken) where T : IPromiseResult;
}
