using System.Collections.Generic;
using ProtoBuf;

namespace Core.Protobuf.Server;

/// <summary>
/// Asks for the pending orders of the authorized account.
/// </summary>
[ProtoContract]
public class ProtoOrderListReq
{
    [ProtoMember(1)]
    public long TraderLogin { get; set; }
}

[ProtoContract]
public class ProtoOrderListRes
{
    [ProtoMember(1)]
    public List<ProtoOrder> Orders { get; set; } = new();
}
