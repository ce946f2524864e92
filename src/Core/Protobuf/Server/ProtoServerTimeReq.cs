using ProtoBuf;

namespace Core.Protobuf.Server;

/// <summary>
/// Asks for the trading server's clock.
/// </summary>
[ProtoContract]
public class ProtoServerTimeReq
{
}

[ProtoContract]
public class ProtoServerTimeRes
{
    /// <summary>
    /// Milliseconds since 1970 UTC.
    /// </summary>
    [ProtoMember(1)]
    public long Timestamp { get; set; }
}
