using System;

namespace Mobile.Domain.Promises;

/// <summary> 
/// Combination of two promises which passes the result of the first(initial) one into the 
/// factory method which create the second one and return it as a result.
/// if errorResultFactory is set the result of the first promise will passed to
/// errorResultFactory if the first promise completes with result.Succeed == false.
/// I.e. convert failure non-exceptional result into exceptional one 
/// </summary>
public class PromiseWithParameterWrapper<T1, T2> : Promise<T2>
    where T1 : IPromiseResult
    where T2 : IPromiseResult
{
    private readonly Func<T1, T2> _errorResultFactory;
    private readonly Func<T1, IPromise<T2>> _secondActionFactory;

    [Obsolete("Use async await instead")]
    public PromiseWithParameterWrapper(IPromise<T1> firstAction,
        Func<T1, IPromise<T2>> secondActionFactory,
        Func<T1, T2> errorResultFactory = null)
    {
        // Fields are assigned before subscribing, so the callback never sees them unset.
        _secondActionFactory = secondActionFactory;
        _errorResultFactory = errorResultFactory;
        firstAction.OnCompleted(OnFirstActionCompleted);
    }

    private void OnFirstActionCompleted(T1 result)
    {
        // On success, the second promise's result is forwarded through Complete. On failure,
        // nothing is raised unless an error factory was given.
        if (result.Succeed)
            _secondActionFactory(result).Complete(this);
        else if (_errorResultFactory != null)
            RaiseCompleted(_errorResultFactory(result));
    }
}
