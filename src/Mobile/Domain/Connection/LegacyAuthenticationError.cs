namespace Mobile.Domain.Connection;

/// <summary>
/// Why the trading server refused a trader's authorization.
/// </summary>
public enum LegacyAuthenticationError
{
    Unknown,
    NotAuthrorizedToUseMobileApp,
    TicketExpired,
    AuthenticationTokenExpired,
    Unauthorized
}
