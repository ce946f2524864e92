using System;

namespace Mobile.Domain.Promises;

/// <summary>
/// Completes with the wrapped promise's result converted by the success or the error converter.
/// </summary>
public class ResultConversionActionWrapper<T1, T2> : Promise<T2>
    where T1 : IPromiseResult
    where T2 : IPromiseResult
{
    public ResultConversionActionWrapper(IPromise<T1> promise, Func<T1, T2> successResultConverter,
        Func<T1, T2> errorResultConverter)
    {
        promise.OnCompleted(result =>
            RaiseCompleted(result.Succeed ? successResultConverter(result) : errorResultConverter(result)));
    }
}
