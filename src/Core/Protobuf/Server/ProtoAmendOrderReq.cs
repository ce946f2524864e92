using ProtoBuf;

namespace Core.Protobuf.Server;

/// <summary>
/// Changes a pending order; every field is sent, changed or not.
/// </summary>
[ProtoContract]
public class ProtoAmendOrderReq
{
    [ProtoMember(1)] public long OrderId { get; set; }
    [ProtoMember(2)] public double Price { get; set; }
    [ProtoMember(3)] public int StopTriggerMethod { get; set; }
    [ProtoMember(4)] public double Volume { get; set; }
    [ProtoMember(5)] public long? ExpirationTimestamp { get; set; }
    [ProtoMember(6)] public double? RelativeStopLoss { get; set; }
    [ProtoMember(7)] public int StopLossTriggerMethod { get; set; }
    [ProtoMember(8)] public bool TrailingStopLoss { get; set; }
    [ProtoMember(9)] public bool GuaranteedStopLoss { get; set; }
    [ProtoMember(10)] public double? RelativeTakeProfit { get; set; }
    [ProtoMember(11)] public double? SlippageInPips { get; set; }
}

[ProtoContract]
public class ProtoAmendOrderRes
{
}

/// <summary>
/// An order of the account changed.
/// </summary>
[ProtoContract]
public class ProtoExecutionEvent
{
    [ProtoMember(1)]
    public ProtoOrder Order { get; set; }
}
