/*
 * Protobuf contract for a pending order. Each property is bound to a fixed field number, and the
 * wire format uses that number instead of the name, so renumbering a field breaks reading data
 * written with the old number. protobuf-net leaves a nullable property out of the message when it
 * is null, and it comes back as null.
 */
using ProtoBuf;

namespace Core.Protobuf.Server;

/// <summary>
/// A pending order. Sides, types and trigger methods are the members' numbers of the app's enums.
/// </summary>
[ProtoContract]
public class ProtoOrder
{
    [ProtoMember(1)] public long OrderId { get; set; }
    [ProtoMember(2)] public string SymbolName { get; set; }
    [ProtoMember(3)] public int TradeSide { get; set; }
    [ProtoMember(4)] public int OrderType { get; set; }
    [ProtoMember(5)] public double EntryPrice { get; set; }
    [ProtoMember(6)] public double Volume { get; set; }
    [ProtoMember(7)] public int StopTriggerMethod { get; set; }
    [ProtoMember(8)] public long? ExpirationTimestamp { get; set; }
    [ProtoMember(9)] public double? StopLoss { get; set; }
    [ProtoMember(10)] public double? RelativeStopLoss { get; set; }
    [ProtoMember(11)] public int StopLossTriggerMethod { get; set; }
    [ProtoMember(12)] public bool TrailingStopLoss { get; set; }
    [ProtoMember(13)] public bool GuaranteedStopLoss { get; set; }
    [ProtoMember(14)] public double? RelativeTakeProfit { get; set; }
    [ProtoMember(15)] public double? SlippageInPips { get; set; }
}
