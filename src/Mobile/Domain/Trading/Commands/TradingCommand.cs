/*
 * Carries an untyped request and the promise its sender waits on. Complete resolves that promise
 * once; Promise logs and ignores a second call.
 */
using Mobile.Domain.Promises;

namespace Mobile.Domain.Trading.Commands;

public sealed class TradingCommand : ITradingCommand
{
    private readonly Promise<PromiseResult> _promise = new();

    public TradingCommand(object request)
    {
        Request = request;
    }

    public object Request { get; }

    public IPromise<PromiseResult> ToPromise()
    {
        return _promise;
    }

    public void Complete(PromiseResult result)
    {
        _promise.RaiseCompleted(result);
    }
}
