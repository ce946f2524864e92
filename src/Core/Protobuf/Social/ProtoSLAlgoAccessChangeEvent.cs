using System.Collections.Generic;
using ProtoBuf;

namespace Core.Protobuf.Social;

/// <summary>
/// The user's access to algorithms changed; it lists the entries that changed.
/// </summary>
[ProtoContract]
public class ProtoSLAlgoAccessChangeEvent
{
    [ProtoMember(1)]
    public List<ProtoSLAlgoAccess> Access { get; set; } = new();
}
