/*
 * Protobuf response holding ProtoSLAlgoAccess entries in field 1; the list starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Core.Protobuf.Social;

[ProtoContract]
public class ProtoSLAlgoAccessListRes
{
    [ProtoMember(1)]
    public List<ProtoSLAlgoAccess> Access { get; set; } = new();
}
