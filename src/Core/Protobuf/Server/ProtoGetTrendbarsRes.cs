/*
 * Protobuf message carrying a single symbol id in field 1.
 */
using ProtoBuf;

namespace Core.Protobuf.Server;

[ProtoContract]
public class ProtoGetTrendbarsRes
{
    [ProtoMember(1)]
    public long SymbolId { get; set; }
}
