using ProtoBuf;

namespace Core.Protobuf.Server;

/// <summary>
/// A symbol's new prices; a side that did not change is left out.
/// </summary>
[ProtoContract]
public class ProtoSpotEvent
{
    [ProtoMember(1)]
    public long SymbolId { get; set; }

    [ProtoMember(2)]
    public double? Bid { get; set; }

    [ProtoMember(3)]
    public double? Ask { get; set; }
}
