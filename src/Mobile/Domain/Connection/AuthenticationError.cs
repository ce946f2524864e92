namespace Mobile.Domain.Connection;

/// <summary>
/// Why the account server refused a sign-in.
/// </summary>
public enum AuthenticationError
{
    Unknown,
    AuthenticationTokenExpired,
    Unauthorized,
    ServerUnavailable,
    NotAuthrorizedToUseMobileApp,
    AlreadyLoggedIn
}
