using Core.Protobuf.Common;
using ProtoBuf;

namespace Core.Protobuf.Server.Common;

/// <summary>
/// The trading server refused a trader's token.
/// </summary>
[ProtoContract]
public class ProtoTraderAuthTokenErrorRes : IProtoTraderAuthErrorResponse
{
    [ProtoMember(1)]
    public ProtoResultCode ErrorCode { get; set; }
}
