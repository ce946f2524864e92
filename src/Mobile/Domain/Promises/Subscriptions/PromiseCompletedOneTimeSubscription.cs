using System;

namespace Mobile.Domain.Promises.Subscriptions;

/// <summary>
/// Calls the action once with the promise's result when the filter (if any) lets it through, then
/// unsubscribes. It names the file that subscribed.
/// </summary>
public sealed class PromiseCompletedOneTimeSubscription<T> where T : IPromiseResult
{
    private readonly IPromise<T> _promise;
    private readonly Action<T> _action;
    private readonly string _callerFilePath;
    private readonly Func<T, bool> _filter;

    public PromiseCompletedOneTimeSubscription(IPromise<T> promise, Action<T> action, string callerFilePath,
        Func<T, bool> filter = null)
    {
        _promise = promise;
        _action = action;
        _callerFilePath = callerFilePath;
        _filter = filter;
        promise.Completed += OnCompleted;
    }

    public override string ToString()
    {
        return $"{nameof(PromiseCompletedOneTimeSubscription<T>)} from {_callerFilePath}";
    }

    private void OnCompleted(T result)
    {
        _promise.Completed -= OnCompleted;

        if (_filter == null || _filter(result))
        {
            _action(result);
        }
    }
}
