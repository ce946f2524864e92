using ProtoBuf;

namespace Core.Protobuf.Common;

/// <summary>
/// Payload types of the messages both servers share. As in ProtoSocialPayloadType, a response is
/// its request plus one, and no member is 0.
/// </summary>
[ProtoContract]
public enum ProtoPayloadType
{
    PROTO_ERROR_RES = 50,
    PROTO_HEARTBEAT_EVENT = 51
}
