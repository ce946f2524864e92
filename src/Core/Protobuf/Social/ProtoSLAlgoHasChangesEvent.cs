using ProtoBuf;

namespace Core.Protobuf.Social;

/// <summary>
/// One algorithm's details changed.
/// </summary>
[ProtoContract]
public class ProtoSLAlgoHasChangesEvent
{
    [ProtoMember(1)]
    public long AlgorithmId { get; set; }
}
