/*
 * Sharing states of an account, declared in order from not shared to granted management.
 */
namespace Mobile.Domain.Account;

public enum AccountSharingStatus
{
    NotShared,
    GrantedAccess,
    RequestedManagement,
    GrantedManagement
}
