/*
 * Extension methods for chaining callbacks on promises and building wrapper promises around them.
 * OnCompleted, OnSuccess and OnFailure each register a one-time subscription, filtered on
 * result.Succeed where a filter is given, and return the same promise so calls can be chained.
 * Conversion, cancellation, continuation and timeout helpers each return a new wrapper object
 * instead of the original. Both WrapWithTimeout overloads supply a failed result carrying a
 * TimeoutError for when the timer expires. Complete and OnFailureComplete forward results into
 * another Promise through its RaiseCompleted.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Core.Tools.Timers.PowerConsumingTimer;
using Mobile.Domain.Promises.Subscriptions;

namespace Mobile.Domain.Promises;

public static class PromiseExtensions
{
    /// <summary>
    /// One converter serves both successful and failed results.
    /// </summary>
    public static IPromise<T2> ConvertResult<T1, T2>(this IPromise<T1> promise, Func<T1, T2> resultConverter)
        where T1 : IPromiseResult
        where T2 : IPromiseResult
        => promise.ConvertResult(resultConverter, resultConverter);

    public static IPromise<T2> ConvertResult<T1, T2>(
        this IPromise<T1> promise,
        Func<T1, T2> successResultConverter,
        Func<T1, T2> errorResultConverter)
        where T1 : IPromiseResult
        where T2 : IPromiseResult
        => new ResultConversionActionWrapper<T1, T2>(promise, successResultConverter, errorResultConverter);

    /// <summary>
    /// The subscription is built with the filter !r.Succeed, so the action runs only for failed
    /// results. It is constructed here and not stored, and the original promise is returned for
    /// chaining.
    /// </summary>
    public static IPromise<T> OnFailure<T>(this IPromise<T> promise, Action<T> action, [CallerFilePath] string callerFilePath = "") where T : IPromiseResult
    {
        new PromiseCompletedOneTimeSubscription<T>(promise, action, callerFilePath, r => !r.Succeed);
        return promise;
    }

    /// <summary>
    /// This overload drops the result. It passes callerFilePath on explicitly; otherwise the inner
    /// call would record this file's path instead of the real caller's.
    /// </summary>
    public static IPromise<T> OnFailure<T>(
        this IPromise<T> promise, 
        Action action, 
        [CallerFilePath] string callerFilePath = "") 
        where T : IPromiseResult
        => promise.OnFailure(_ => action(), callerFilePath);

    /// <summary>
    /// No filter is given, so the action runs for every result, whether it succeeded or failed.
    /// </summary>
    public static IPromise<T> OnCompleted<T>(this IPromise<T> promise, Action<T> action, [CallerFilePath] string callerFilePath = "") where T : IPromiseResult
    {
        new PromiseCompletedOneTimeSubscription<T>(promise, action, callerFilePath);
        return promise;
    }

    public static IPromise<T> OnSuccess<T>(this IPromise<T> promise, Action<T> action, [CallerFilePath] string callerFilePath = "") where T : IPromiseResult
    {
        new PromiseCompletedOneTimeSubscription<T>(promise, action, callerFilePath, r => r.Succeed);
        return promise;
    }

    /// <summary> Return the new copy of promise with possibility of cancellation. </summary>
    public static IPromise<T1> WithCancellation<T1>(this IPromise<T1> originalPromiseWithoutCancellation, CancellationToken cancellationToken) where T1 : IPromiseResult
        => new PromiseCancellationWrapper<T1>(originalPromiseWithoutCancellation, cancellationToken);

    /// <summary>
    /// No errorResultFactory is given. When the first promise fails, the wrapper raises no result
    /// of its own.
    /// </summary>
    public static IPromise<T2> OnSuccessContinueWith<T1, T2>(this IPromise<T1> firstAction, Func<T1, IPromise<T2>> secondActionFactory)
        where T1 : IPromiseResult
        where T2 : IPromiseResult
        => new PromiseWithParameterWrapper<T1, T2>(firstAction, secondActionFactory);

    /// <summary>
    /// A failed first result is turned into a T2 by errorResultFactory and becomes the wrapper's
    /// result.
    /// </summary>
    public static IPromise<T2> ContinueWith<T1, T2>(this IPromise<T1> firstAction, Func<T1, IPromise<T2>> secondActionFactory, Func<T1, T2> errorResultFactory)
        where T1 : IPromiseResult
        where T2 : IPromiseResult
        => new PromiseWithParameterWrapper<T1, T2>(firstAction, secondActionFactory, errorResultFactory);

    /// <summary>
    /// The identity error factory passes a failed first result through unchanged as the result of
    /// the whole chain.
    /// </summary>
    public static IPromise<T> ContinueWith<T>(this IPromise<T> firstAction, Func<T, IPromise<T>> secondActionFactory)
        where T : IPromiseResult 
        => new PromiseWithParameterWrapper<T, T>(firstAction, secondActionFactory, arg => arg);

    /// <summary> 
    /// When initial action completes with a result that means operation fail
    /// completedAction.RaiseCompleted(resultWhichMeansFailure) will be called automatically at OnFailure event
    /// </summary>
    public static IPromise<T1> OnFailureComplete<T1>(this IPromise<T1> initialAction, Promise<T1> completedAction) where T1 : IPromiseResult
    {
        // RaiseCompleted is passed as a method group, so the failed result reaches completedAction
        // unchanged.
        initialAction.OnFailure(completedAction.RaiseCompleted);
        // Unlike Complete, this returns the initial promise, so further callbacks can still be
        // chained on it.
        return initialAction;
    }

    /// <summary> 
    /// completedAction.RaiseCompleted(result) will be called automatically at OnCompleted event of initialAction
    /// </summary>
    public static TCompletedAsyncAction Complete<T1, TCompletedAsyncAction>(
        this IPromise<T1> initialAction,
        TCompletedAsyncAction completedAction)
        where T1 : IPromiseResult
        where TCompletedAsyncAction : Promise<T1>
    {
        // Every result of initialAction is forwarded, whether it succeeded or failed.
        initialAction.OnCompleted(completedAction.RaiseCompleted);
        // Returning completedAction as its own generic type lets the caller keep its concrete
        // Promise subtype.
        return completedAction;
    }
    
    /// <summary>
    /// Return a wrapped promise which calls timeout handler if initial promise doesn't complete within a given timeoutInterval
    /// </summary>
    public static TimeoutPromiseWrapper<Connection.Promises.PromiseResultWithResponse> WrapWithTimeout(
        this IPromise<Connection.Promises.PromiseResultWithResponse> promise,
        IPowerConsumingMainThreadTimerFactory timerFactory,
        TimeSpan timeoutInterval)
        => new(promise, 
            timerFactory, 
            timeoutInterval,
            () => new Connection.Promises.PromiseResultWithResponse(false, null, new Connection.TimeoutError()));

    /// <summary>
    /// Return a wrapped promise which calls timeout handler if initial promise doesn't complete within a given timeoutInterval
    /// </summary>
    public static TimeoutPromiseWrapper<PromiseResult> WrapWithTimeout(
        this IPromise<PromiseResult> promise,
        IPowerConsumingMainThreadTimerFactory timerFactory,
        TimeSpan timeoutInterval)
        => new(promise, 
            timerFactory, 
            timeoutInterval,
            () => new Connection.Promises.PromiseResultWithResponse(false, null, new Connection.TimeoutError()));
}
