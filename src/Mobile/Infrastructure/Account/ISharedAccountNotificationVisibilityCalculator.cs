/*
 * Contract that decides, for one trader account, whether a notification should be shown.
 */
using Mobile.Domain.CId.Account;

namespace Mobile.Infrastructure.Account
{
    public interface ISharedAccountNotificationVisibilityCalculator
    {
        bool ShouldShow(ICIdTraderAccount account);
    }
}
