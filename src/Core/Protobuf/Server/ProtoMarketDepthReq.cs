using ProtoBuf;

namespace Core.Protobuf.Server;

/// <summary>
/// Asks for a symbol's current market depth.
/// </summary>
[ProtoContract]
public class ProtoMarketDepthReq
{
    [ProtoMember(1)]
    public long SymbolId { get; set; }
}

[ProtoContract]
public class ProtoMarketDepthRes
{
    [ProtoMember(1)]
    public long SymbolId { get; set; }
}
