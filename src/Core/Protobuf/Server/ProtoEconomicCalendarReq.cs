using System.Collections.Generic;
using ProtoBuf;

namespace Core.Protobuf.Server;

/// <summary>
/// Asks for the economic events of two assets within a time span (milliseconds since 1970 UTC).
/// </summary>
[ProtoContract]
public class ProtoEconomicCalendarReq
{
    [ProtoMember(1)] public string BaseAsset { get; set; }
    [ProtoMember(2)] public string QuoteAsset { get; set; }
    [ProtoMember(3)] public long FromTimestamp { get; set; }
    [ProtoMember(4)] public long ToTimestamp { get; set; }
}

[ProtoContract]
public class ProtoEconomicCalendarRes
{
    [ProtoMember(1)]
    public List<ProtoEconomicEvent> Events { get; set; } = new();
}

[ProtoContract]
public class ProtoEconomicEvent
{
    [ProtoMember(1)] public string Name { get; set; }
    [ProtoMember(2)] public long Timestamp { get; set; }
    [ProtoMember(3)] public int Volatility { get; set; }
}
