using ProtoBuf;

namespace Core.Protobuf.Server;

/// <summary>
/// Asks the trading server for its symbols.
/// </summary>
[ProtoContract]
public class ProtoSymbolsListReq
{
}
