using System.Collections.Generic;
using ProtoBuf;

namespace Core.Protobuf.Social;

[ProtoContract]
public class ProtoSLTraderAccountListRes
{
    [ProtoMember(1)]
    public List<ProtoSLTraderAccount> Accounts { get; set; } = new();
}

/// <summary>
/// The linked accounts changed; it carries the whole new list.
/// </summary>
[ProtoContract]
public class ProtoSLTraderAccountListChangedEvent
{
    [ProtoMember(1)]
    public List<ProtoSLTraderAccount> Accounts { get; set; } = new();
}

[ProtoContract]
public class ProtoSLTraderAccount
{
    [ProtoMember(1)]
    public long TraderLogin { get; set; }

    [ProtoMember(2)]
    public string PlantId { get; set; }

    [ProtoMember(3)]
    public string Environment { get; set; }

    [ProtoMember(4)]
    public string BrokerName { get; set; }

    /// <summary>
    /// The account it is shared from; null for an own account.
    /// </summary>
    [ProtoMember(5)]
    public long? ParentAccountId { get; set; }

    /// <summary>
    /// The token the trading server authorizes the account with.
    /// </summary>
    [ProtoMember(6)]
    public string Token { get; set; }

    /// <summary>
    /// The user's rights on the account: 0 owner, 1 view access, 2 management requested,
    /// 3 management.
    /// </summary>
    [ProtoMember(7)]
    public int AccessRights { get; set; }

    /// <summary>
    /// Whether the account's broker is suspended.
    /// </summary>
    [ProtoMember(8)]
    public bool BrokerSuspended { get; set; }
}
