using ProtoBuf;

namespace Core.Protobuf.Social;

/// <summary>
/// Signs the connection in as the user the token was issued to.
/// </summary>
[ProtoContract]
public class ProtoSLAuthTokenReq
{
    [ProtoMember(1)]
    public string Token { get; set; }
}
