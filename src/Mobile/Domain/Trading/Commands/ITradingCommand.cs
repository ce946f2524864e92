using Mobile.Domain.Promises;

namespace Mobile.Domain.Trading.Commands;

/// <summary>
/// A request to the trading server; its promise completes with the server's answer.
/// </summary>
public interface ITradingCommand
{
    object Request { get; }

    IPromise<PromiseResult> ToPromise();

    void Complete(PromiseResult result);
}
