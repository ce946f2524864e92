using Core.Protobuf.Server.Common;
using ProtoBuf;

namespace Core.Protobuf.Common;

/// <summary>
/// A server's answer to a request it refused.
/// </summary>
[ProtoContract]
public class ProtoErrorRes : IErrorResponse
{
    [ProtoMember(1)]
    public string ErrorCode { get; set; }

    [ProtoMember(2)]
    public string Description { get; set; }
}
