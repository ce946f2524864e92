using ProtoBuf;

namespace Core.Protobuf.Common;

/// <summary>
/// Sent by a server to show the connection is alive.
/// </summary>
[ProtoContract]
public class ProtoHeartbeatEvent
{
}
