using ProtoBuf;

namespace Core.Protobuf.Server;

/// <summary>
/// Authorizes the connection to trade on the account.
/// </summary>
[ProtoContract]
public class ProtoTraderAuthReq
{
    [ProtoMember(1)]
    public long TraderLogin { get; set; }

    [ProtoMember(2)]
    public string Token { get; set; }
}

[ProtoContract]
public class ProtoTraderAuthRes
{
}
