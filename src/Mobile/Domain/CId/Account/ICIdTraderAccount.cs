namespace Mobile.Domain.CId.Account;

/// <summary>
/// A trading account linked to the signed-in user.
/// </summary>
public interface ICIdTraderAccount
{
    long TraderLogin { get; }
    string PlantId { get; }
    string Environment { get; }
    string BrokerName { get; }

    /// <summary>
    /// The account this one is shared from; null for the user's own account.
    /// </summary>
    long? ParentAccountId { get; }

    /// <summary>
    /// What the trading server authorizes the account with.
    /// </summary>
    string Token { get; }

    AccountAccessRights AccessRights { get; }

    bool IsBrokerSuspended { get; }
}
