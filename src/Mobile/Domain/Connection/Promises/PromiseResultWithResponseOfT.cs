namespace Mobile.Domain.Connection.Promises;

/// <summary>
/// A request's result with its response of the expected type; Response is null when the server
/// refused (the refusal is in the untyped Response) or did not answer.
/// </summary>
public class PromiseResultWithResponse<TResponse> : PromiseResultWithResponse where TResponse : class
{
    public PromiseResultWithResponse(PromiseResultWithResponse result)
        : base(result.Succeed, result.Response, result.Error)
    {
    }

    public new TResponse Response => base.Response as TResponse;
}
