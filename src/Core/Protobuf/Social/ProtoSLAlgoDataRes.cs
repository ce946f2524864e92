/*
 * Protobuf response carrying one string, Metadata, in field 1.
 */
using ProtoBuf;

namespace Core.Protobuf.Social;

[ProtoContract]
public class ProtoSLAlgoDataRes
{
    [ProtoMember(1)]
    public string Metadata { get; set; }
}
