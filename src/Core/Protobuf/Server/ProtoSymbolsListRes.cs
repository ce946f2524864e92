using System.Collections.Generic;
using ProtoBuf;

namespace Core.Protobuf.Server;

[ProtoContract]
public class ProtoSymbolsListRes
{
    [ProtoMember(1)]
    public List<ProtoLightSymbol> Symbols { get; set; } = new();
}

[ProtoContract]
public class ProtoLightSymbol
{
    [ProtoMember(1)]
    public long SymbolId { get; set; }

    [ProtoMember(2)]
    public string SymbolName { get; set; }

    [ProtoMember(3)]
    public bool Enabled { get; set; }

    [ProtoMember(4)]
    public int Digits { get; set; }

    [ProtoMember(5)]
    public int PipPosition { get; set; }

    /// <summary>
    /// The base and quote assets by the names the economic calendar knows them by.
    /// </summary>
    [ProtoMember(6)]
    public string BaseAsset { get; set; }

    [ProtoMember(7)]
    public string QuoteAsset { get; set; }
}
