using ProtoBuf;

namespace Core.Protobuf.Social;

/// <summary>
/// Asks for the parts of an algorithm's data that are flagged.
/// </summary>
[ProtoContract]
public class ProtoSLAlgoDataReq
{
    [ProtoMember(1)]
    public long AlgorithmId { get; set; }

    [ProtoMember(2)]
    public bool AlgoFile { get; set; }

    [ProtoMember(3)]
    public bool Metadata { get; set; }

    [ProtoMember(4)]
    public bool DefaultParameters { get; set; }
}
