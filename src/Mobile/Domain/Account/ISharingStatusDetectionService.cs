using Mobile.Domain.CId.Account;

namespace Mobile.Domain.Account;

public interface ISharingStatusDetectionService
{
    /// <summary>
    /// How the account is shared with the user.
    /// </summary>
    AccountSharingStatus GetStatus(ICIdTraderAccount account);
}
