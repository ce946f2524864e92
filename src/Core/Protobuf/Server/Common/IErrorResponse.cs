namespace Core.Protobuf.Server.Common;

/// <summary>
/// A response that refuses its request; a request answered with one does not succeed.
/// </summary>
public interface IErrorResponse
{
    string ErrorCode { get; }
}
