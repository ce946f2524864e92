/*
 * Contract for notifications about changes in account access; implementations are disposable.
 */
using Mobile.Domain.CId.Account;

namespace Mobile.Domain.Account;

public interface ISharingAccountsNotificationService : IDisposable
{
    void ShowNotificationAboutGrantedAccessIfNeeded(ICIdTraderAccount account);
    void ShowNotificationAboutWithdrawnAccessIfNeeded(ICIdTraderAccount account);

    /// <summary>
    /// Receives both the previous and the updated account, unlike the two single-account methods
    /// above.
    /// </summary>
    void ShowNotificationAboutDecliningAccessIfNeeded(ICIdTraderAccount oldAccount,
        ICIdTraderAccount updatedAccount);
}
