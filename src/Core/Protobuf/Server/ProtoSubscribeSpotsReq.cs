using ProtoBuf;

namespace Core.Protobuf.Server;

/// <summary>
/// Asks for the quotes of these symbols as spot events.
/// </summary>
[ProtoContract]
public class ProtoSubscribeSpotsReq
{
    [ProtoMember(1)]
    public long[] SymbolId { get; set; }
}
