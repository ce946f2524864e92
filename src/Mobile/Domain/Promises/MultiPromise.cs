/*
 * Combines a list of promises into one promise that completes after every inner promise has
 * reported, keeping results in input order. Each inner promise gets a callback tagged with its
 * index. The callback stores its result in a fixed-size array and bumps a shared counter, and the
 * last arrival raises completion. Overall success is true only if all stored results succeeded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Core.Tools.Cancellation;
using Core.Tools.Extensions;

namespace Mobile.Domain.Promises;

public class MultiPromise<TResult> : Promise<MultiPromiseResult<TResult>> where TResult : PromiseResult
{
    private readonly ICollection<IPromise<TResult>> _promises;
    private readonly TResult[] _results;
    private int _resultsCount;
    
    public MultiPromise(IList<IPromise<TResult>> promises, CancellationToken cancellationToken)
        : base(cancellationToken)
    {
        _promises = promises;
        _results = new TResult[promises.Count];
        // An empty list would never fire a callback, so completion is raised here at once with
        // success true and an empty array.
        if (_promises.IsEmpty())
        {
            RaiseCompleted(new MultiPromiseResult<TResult>(true, _results));
            return;
        }
        for (var i = 0; i < promises.Count; i++)
        {
            // The loop variable is shared across iterations, so each lambda needs its own copy of
            // the index.
            var position = i;
            promises[position].OnCompleted(result => OnPromiseCompleted(position, result));
        }
    }
    
    public MultiPromise(IList<IPromise<TResult>> promises, IPublicCancellationToken publicCancellationToken)
        : this(promises, publicCancellationToken.SystemThreadingToken) { }

    private void OnPromiseCompleted(int position, TResult result)
    {
        _results[position] = result;
        IncreaseCountAndTryToComplete();
    }

    private void IncreaseCountAndTryToComplete()
    {
        _resultsCount++;
        if (_resultsCount == _promises.Count)
            RaiseCompleted(new MultiPromiseResult<TResult>(_results.All(r => r.Succeed), _results));
    }
}
