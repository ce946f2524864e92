namespace Mobile.Domain.Account;

/// <summary>
/// Tells the user when the account they last traded on is no longer linked to them.
/// </summary>
public interface ICurrentAccountAccessRevokeMonitor
{
}
