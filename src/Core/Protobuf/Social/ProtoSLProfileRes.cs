/*
 * Protobuf response carrying a user id in field 1 and a nickname in field 2.
 */
using ProtoBuf;

namespace Core.Protobuf.Social;

[ProtoContract]
public class ProtoSLProfileRes
{
    [ProtoMember(1)]
    public long UserId { get; set; }

    [ProtoMember(2)]
    public string Nickname { get; set; }
}
