namespace Mobile.Domain.CId.Account;

/// <summary>
/// What the user may do on an account.
/// </summary>
public enum AccountAccessRights
{
    Owner,
    ViewAccess,
    ManagementRequested,
    Management
}
