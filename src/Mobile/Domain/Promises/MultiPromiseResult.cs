using System.Collections.Generic;

namespace Mobile.Domain.Promises;

public class MultiPromiseResult<TResult> : PromiseResult where TResult : PromiseResult
{
    public MultiPromiseResult(bool succeed, IReadOnlyList<TResult> results) : base(succeed)
    {
        Results = results;
    }

    /// <summary>
    /// The parts' results in the order of the parts.
    /// </summary>
    public IReadOnlyList<TResult> Results { get; }
}
