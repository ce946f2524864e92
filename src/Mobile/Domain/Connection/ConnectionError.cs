namespace Mobile.Domain.Connection;

/// <summary>
/// Why a request to a server got no answer.
/// </summary>
public class ConnectionError
{
    public ConnectionError(string message)
    {
        Message = message;
    }

    public string Message { get; }
}
