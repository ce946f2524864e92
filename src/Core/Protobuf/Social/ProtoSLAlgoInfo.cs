/*
 * Protobuf contracts for algorithm entries. ProtoSLAlgoInfo holds a ProtoSLAlgoBasicInfo as a
 * nested message in field 1, next to the author's name and id.
 */
using ProtoBuf;

namespace Core.Protobuf.Social;

/// <summary>
/// An algorithm's details with its author.
/// </summary>
[ProtoContract]
public class ProtoSLAlgoInfo
{
    [ProtoMember(1)]
    public ProtoSLAlgoBasicInfo AlgoInfo { get; set; }

    [ProtoMember(2)]
    public string NickName { get; set; }

    [ProtoMember(3)]
    public long UserId { get; set; }
}

/// <summary>
/// As a nested message, it numbers its own fields from 1, separately from the outer class's
/// numbers.
/// </summary>
[ProtoContract]
public class ProtoSLAlgoBasicInfo
{
    [ProtoMember(1)]
    public long AlgorithmId { get; set; }

    [ProtoMember(2)]
    public string ProductTitle { get; set; }

    [ProtoMember(3)]
    public string PictureUrl { get; set; }

    [ProtoMember(4)]
    public string Description { get; set; }

    [ProtoMember(5)]
    public string HashSum { get; set; }
}
