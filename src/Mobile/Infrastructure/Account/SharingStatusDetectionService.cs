/*
 * Maps an account's access rights onto the sharing status shown for it.
 */
using Core.Container;
using Mobile.Domain.Account;
using Mobile.Domain.CId.Account;

namespace Mobile.Infrastructure.Account
{
    /// <summary>
    /// Reads the sharing status from the user's rights on the account.
    /// </summary>
    [Export(InstanceKind.Single, typeof(ISharingStatusDetectionService))]
    public sealed class SharingStatusDetectionService : ISharingStatusDetectionService
    {
        public AccountSharingStatus GetStatus(ICIdTraderAccount account)
        {
            // Only these three rights count as shared. Any other value, including numbers cast
            // from the server that the enum does not name, gives NotShared.
            return account.AccessRights switch
            {
                AccountAccessRights.ViewAccess => AccountSharingStatus.GrantedAccess,
                AccountAccessRights.ManagementRequested => AccountSharingStatus.RequestedManagement,
                AccountAccessRights.Management => AccountSharingStatus.GrantedManagement,
                _ => AccountSharingStatus.NotShared
            };
        }
    }
}
