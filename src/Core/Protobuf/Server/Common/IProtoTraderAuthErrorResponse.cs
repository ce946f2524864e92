using Core.Protobuf.Common;

namespace Core.Protobuf.Server.Common;

/// <summary>
/// The trading server's refusal of a trader's authorization.
/// </summary>
public interface IProtoTraderAuthErrorResponse
{
    ProtoResultCode ErrorCode { get; }
}
