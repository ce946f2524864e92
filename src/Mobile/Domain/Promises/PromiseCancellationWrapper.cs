using System.Threading;

namespace Mobile.Domain.Promises;

/// <summary>
/// Completes with the wrapped promise's result unless its own token is cancelled first.
/// </summary>
public class PromiseCancellationWrapper<T> : Promise<T> where T : IPromiseResult
{
    public PromiseCancellationWrapper(IPromise<T> promise, CancellationToken cancellationToken)
        : base(cancellationToken)
    {
        promise.OnCompleted(RaiseCompleted);
    }
}
