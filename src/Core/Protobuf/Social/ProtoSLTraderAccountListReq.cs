using ProtoBuf;

namespace Core.Protobuf.Social;

/// <summary>
/// Asks for the trading accounts linked to the signed-in user, at every broker.
/// </summary>
[ProtoContract]
public class ProtoSLTraderAccountListReq
{
}
