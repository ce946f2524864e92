using ProtoBuf;

namespace Core.Protobuf.Social;

/// <summary>
/// The user's access to one algorithm.
/// </summary>
[ProtoContract]
public class ProtoSLAlgoAccess
{
    [ProtoMember(1)]
    public long AlgorithmId { get; set; }

    [ProtoMember(2)]
    public ProtoSLAlgoType AlgorithmType { get; set; }
}
