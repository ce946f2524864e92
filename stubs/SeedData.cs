// Stand-in data: the seed file the stand-in servers answer from (stubs/seed.json).
using System.Text.Json;

namespace Stubs;

public sealed class SeedData
{
    public List<SeedUser> Users { get; set; } = new();

    public static SeedData Load(string path)
    {
        return JsonSerializer.Deserialize<SeedData>(File.ReadAllText(path));
    }
}

[System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<TokenState>))]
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
}
