using Mobile.Domain.Promises;

namespace Mobile.Domain.Connection.Promises;

/// <summary>
/// The result of a server request: the response message, or the connection error that kept it
/// from coming.
/// </summary>
public class PromiseResultWithResponse : PromiseResult
{
    public PromiseResultWithResponse(bool succeed, object response, ConnectionError error) : base(succeed)
    {
        Response = response;
        Error = error;
    }

    public object Response { get; }
    public ConnectionError Error { get; }
}
