using ProtoBuf;

namespace Core.Protobuf.Social;

/// <summary>
/// Attributes the user to the partner of the nickname, from the link they came by.
/// </summary>
[ProtoContract]
public class ProtoSLAttributeReq
{
    [ProtoMember(1)]
    public string Nickname { get; set; }

    [ProtoMember(2)]
    public string Link { get; set; }
}

[ProtoContract]
public class ProtoSLAttributeRes
{
}
