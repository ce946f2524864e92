using ProtoBuf;

namespace Core.Protobuf;

/// <summary>
/// The envelope of every message on the wire: its payload type, its serialized body, and for a
/// request and its response the id that pairs them.
/// </summary>
[ProtoContract]
public class ProtoMessage
{
    [ProtoMember(1)]
    public uint PayloadType { get; set; }

    [ProtoMember(2)]
    public byte[] Payload { get; set; }

    [ProtoMember(3)]
    public string ClientMsgId { get; set; }
}
