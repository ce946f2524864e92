/*
 * Protobuf response listing ProtoSLAlgoInfo entries in field 1; the list starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Core.Protobuf.Social;

[ProtoContract]
public class ProtoSLAlgoSearchRes
{
    [ProtoMember(1)]
    public List<ProtoSLAlgoInfo> AlgoInfo { get; set; } = new();
}
