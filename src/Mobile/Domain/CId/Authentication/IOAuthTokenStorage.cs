namespace Mobile.Domain.CId.Authentication;

/// <summary>
/// The token the user signs in with; kept across restarts.
/// </summary>
public interface IOAuthTokenStorage
{
    /// <summary>
    /// Null when none is stored.
    /// </summary>
    string Token { get; }

    void Set(string token);
    void Clear();
}
