using ProtoBuf;

namespace Core.Protobuf.Server;

/// <summary>
/// Asks for a symbol's trendbars of one period.
/// </summary>
[ProtoContract]
public class ProtoGetTrendbarsReq
{
    [ProtoMember(1)]
    public long SymbolId { get; set; }

    [ProtoMember(2)]
    public int Period { get; set; }
}
