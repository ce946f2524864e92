using ProtoBuf;

namespace Core.Protobuf.Social;

/// <summary>
/// Asks for the details of the algorithms with these ids.
/// </summary>
[ProtoContract]
public class ProtoSLAlgoSearchReq
{
    [ProtoMember(1)]
    public long[] AlgorithmId { get; set; }
}
