using Core.Container;
using Mobile.Domain.CId.Account;

namespace Mobile.Infrastructure.Account
{
    /// <summary>
    /// Sharing notices are about accounts others share with the user, never about the user's own.
    /// </summary>
    [Export(InstanceKind.Single, typeof(ISharedAccountNotificationVisibilityCalculator))]
    public sealed class SharedAccountNotificationVisibilityCalculator : ISharedAccountNotificationVisibilityCalculator
    {
        public bool ShouldShow(ICIdTraderAccount account)
        {
            return account.AccessRights != AccountAccessRights.Owner;
        }
    }
}
