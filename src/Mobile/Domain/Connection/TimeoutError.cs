/*
 * A connection error with a fixed message; it takes no arguments.
 */
namespace Mobile.Domain.Connection;

public class TimeoutError : ConnectionError
{
    public TimeoutError() : base("The server did not answer in time")
    {
    }
}
