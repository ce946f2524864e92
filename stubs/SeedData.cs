// Stand-in data: the seed file the stand-in servers answer from (stubs/seed.json).
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Stubs;

public sealed class SeedData
{
    public List<SeedUser> Users { get; set; } = new();

    /// <summary>
    /// The trading server's symbols with their current prices.
    /// </summary>
    public List<SeedSymbol> Symbols { get; set; } = new();

    /// <summary>
    /// How far the trading server's clock is ahead of this machine's.
    /// </summary>
    public int ServerTimeOffsetMinutes { get; set; }

    /// <summary>
    /// The economic calendar, its times counted from the server's now.
    /// </summary>
    public List<SeedEconomicEvent> EconomicEvents { get; set; } = new();

    public static SeedData Load(string path)
    {
        return JsonSerializer.Deserialize<SeedData>(File.ReadAllText(path), new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } });
    }
}

public enum TokenState
{
    Valid,
    Expired,
    Revoked
}

public sealed class SeedUser
{
    public string Token { get; set; }
    public long UserId { get; set; }
    public string Nickname { get; set; }
    public TokenState TokenState { get; set; }
    public List<SeedPlugin> Plugins { get; set; } = new();

    /// <summary>
    /// The agreements the user has not confirmed yet.
    /// </summary>
    public List<Core.Protobuf.Social.ProtoSLAgreementType> PendingAgreements { get; set; } = new();

    /// <summary>
    /// The server refuses this user's confirmations.
    /// </summary>
    public bool RefusesConfirmation { get; set; }

    public List<SeedAccount> Accounts { get; set; } = new();
}

/// <summary>
/// A trading account of a seed user with its pending orders.
/// </summary>
public sealed class SeedAccount
{
    public long TraderLogin { get; set; }
    public string PlantId { get; set; }
    public string Environment { get; set; }
    public string BrokerName { get; set; }
    public long? ParentAccountId { get; set; }
    public string Token { get; set; }
    public int AccessRights { get; set; }
    public bool BrokerSuspended { get; set; }
    public List<Core.Protobuf.Server.ProtoOrder> Orders { get; set; } = new();
}

/// <summary>
/// A web plugin a seed user has access to.
/// </summary>
public sealed class SeedPlugin
{
    public long AlgorithmId { get; set; }
    public Core.Protobuf.Social.ProtoSLAlgoType AlgorithmType { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public string AuthorNickName { get; set; }
    public long AuthorUserId { get; set; }
    public string HashSum { get; set; }
    public bool IsDraft { get; set; }

    /// <summary>
    /// A plugin whose metadata the server has lost: its data requests are refused.
    /// </summary>
    public bool NoMetadata { get; set; }

    /// <summary>
    /// The icon's bytes, base64; served over HTTP.
    /// </summary>
    public string Icon { get; set; }
}

public sealed class SeedSymbol
{
    public long Id { get; set; }
    public string Name { get; set; }
    public bool Enabled { get; set; }
    public int Digits { get; set; }
    public int PipPosition { get; set; }
    public double Bid { get; set; }
    public double Ask { get; set; }
    public string BaseAsset { get; set; }
    public string QuoteAsset { get; set; }
}

public sealed class SeedEconomicEvent
{
    public string Name { get; set; }
    public string Asset { get; set; }
    public int MinutesFromNow { get; set; }
    public int Volatility { get; set; }
}
