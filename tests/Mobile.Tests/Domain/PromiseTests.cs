/*
 * Specifies how promises combine and chain: MultiPromise ordering and success, success-only and
 * converting continuations, forwarding failures, timeouts on a main-thread timer, and
 * cancellation. Promises are completed by hand with RaiseCompleted. Results are compared by
 * reference to show which exact result object flows through.
 */
using Core.Tools.Timers.PowerConsumingTimer;
using Mobile.Domain.Connection;
using Mobile.Domain.Connection.Promises;
using Mobile.Domain.Promises;
using Xunit;

namespace Mobile.Tests.Domain;

public class PromiseTests
{
    /// <summary>
    /// One shared failing result, so asserts can check that this very instance is passed along.
    /// </summary>
    private static readonly PromiseResult Failure = new(false);

    [Fact]
    public void MultiPromiseKeepsInputOrderAndSucceedsOnlyWhenEveryPartDoes()
    {
        var first = new Promise<PromiseResult>();
        var second = new Promise<PromiseResult>();
        var multi = new MultiPromise<PromiseResult>(new IPromise<PromiseResult>[] { first, second }, CancellationToken.None);
        var secondResult = new PromiseResult(true);

        // Completing out of order leaves the multi promise pending until every part is done. Its
        // results still follow input order, and one failure makes the whole fail.
        second.RaiseCompleted(secondResult);
        Assert.False(multi.IsCompleted);
        first.RaiseCompleted(Failure);

        Assert.False(multi.Result.Succeed);
        Assert.Equal(new[] { Failure, secondResult }, multi.Result.Results);

        // Both parts are the same already-completed promise, so the result is available at once
        // and succeeds.
        var allSucceed = new MultiPromise<PromiseResult>(new IPromise<PromiseResult>[] { second, second }, CancellationToken.None);
        Assert.True(allSucceed.Result.Succeed);

        MultiPromiseResult<PromiseResult> empty = null;
        // An empty list completes successfully with no results, and does so synchronously, since
        // empty is read right after.
        new MultiPromise<PromiseResult>(new List<IPromise<PromiseResult>>(), CancellationToken.None).OnCompleted(r => empty = r);
        Assert.True(empty.Succeed);
        Assert.Empty(empty.Results);
    }

    [Fact]
    public void ContinuationsRunTheSecondStepOnlyAfterSuccess()
    {
        var second = new Promise<PromiseResult>();
        var succeeded = new Promise<PromiseResult>();
        var continued = succeeded.OnSuccessContinueWith(_ => second);
        // After the first step succeeds, the continuation still waits for the second promise and
        // then takes its result.
        succeeded.RaiseCompleted(PromiseResult.Success);
        Assert.False(continued.IsCompleted);
        second.RaiseCompleted(PromiseResult.Success);
        Assert.Same(PromiseResult.Success, continued.Result);

        var failedWithoutFactory = new Promise<PromiseResult>();
        // With OnSuccessContinueWith, a failure of the first step leaves the continuation pending
        // for good.
        var notContinued = failedWithoutFactory.OnSuccessContinueWith(_ => second);
        failedWithoutFactory.RaiseCompleted(Failure);
        Assert.False(notContinued.IsCompleted);

        var errorResult = new PromiseResult(false);
        var failedWithFactory = new Promise<PromiseResult>();
        // ContinueWith with an error factory replaces the failure with the factory's result.
        // Without one, below, the original failure is passed through unchanged.
        var converted = failedWithFactory.ContinueWith(_ => second, _ => errorResult);
        failedWithFactory.RaiseCompleted(Failure);
        Assert.Same(errorResult, converted.Result);

        var failedPassedOn = new Promise<PromiseResult>();
        var passedOn = failedPassedOn.ContinueWith(_ => second);
        failedPassedOn.RaiseCompleted(Failure);
        Assert.Same(Failure, passedOn.Result);
    }

    [Fact]
    public void OnFailureCompleteForwardsFailuresOnly()
    {
        var failing = new Promise<PromiseResult>();
        var failureTarget = new Promise<PromiseResult>();
        // Only a failure completes the target; on success the target stays pending.
        failing.OnFailureComplete(failureTarget);
        failing.RaiseCompleted(Failure);
        Assert.Same(Failure, failureTarget.Result);

        var succeeding = new Promise<PromiseResult>();
        var successTarget = new Promise<PromiseResult>();
        succeeding.OnFailureComplete(successTarget);
        succeeding.RaiseCompleted(PromiseResult.Success);
        Assert.False(successTarget.IsCompleted);
    }

    [Fact]
    public async Task WrapWithTimeoutFailsOnTheMainThreadTimerOnlyWhenThePromiseIsLate()
    {
        var timerFactory = new TestContainer().Get<IPowerConsumingMainThreadTimerFactory>();

        var late = new Promise<PromiseResultWithResponse>();
        // A promise that never completes fails with TimeoutError once the 50 ms timer fires.
        var timedOut = await CompletionOf(late.WrapWithTimeout(timerFactory, TimeSpan.FromMilliseconds(50)));
        Assert.False(timedOut.Succeed);
        Assert.IsType<TimeoutError>(timedOut.Error);

        var onTime = new Promise<PromiseResult>();
        var wrapped = onTime.WrapWithTimeout(timerFactory, TimeSpan.FromMilliseconds(50));
        onTime.RaiseCompleted(PromiseResult.Success);
        // Waiting three times the timeout shows that the timer does not override the result once
        // the promise has completed.
        await Task.Delay(150);
        Assert.Same(PromiseResult.Success, wrapped.Result);
    }

    [Fact]
    public void WithCancellationDropsTheResultOnceCancelled()
    {
        var original = new Promise<PromiseResult>();
        using var source = new CancellationTokenSource();
        var cancellable = original.WithCancellation(source.Token);
        var calls = 0;
        cancellable.OnCompleted(_ => calls++);

        // Cancelling before the original completes drops the result: listeners are not called and
        // the wrapper stays pending. With no token, the result passes straight through.
        source.Cancel();
        original.RaiseCompleted(PromiseResult.Success);

        Assert.Equal(0, calls);
        Assert.False(cancellable.IsCompleted);
        Assert.Same(PromiseResult.Success, original.WithCancellation(CancellationToken.None).Result);
    }

    /// <summary>
    /// Turns a promise into a task that completes with its result. The task fails after five
    /// seconds so a stuck promise cannot hang the test.
    /// </summary>
    private static Task<T> CompletionOf<T>(IPromise<T> promise) where T : IPromiseResult
    {
        var completion = new TaskCompletionSource<T>();
        promise.OnCompleted(completion.SetResult);
        return completion.Task.WaitAsync(TimeSpan.FromSeconds(5));
    }
}
