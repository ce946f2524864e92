/*
 * Tracks, for each logged-in user id, the trader account that was current at the last check, and
 * uses it to spot an account whose access has been taken away. The check runs once at construction
 * and again whenever the profile updates, either provider's readiness changes, or the current
 * account changes. If the account remembered for the same user no longer appears among the
 * repository's linked accounts, the sharing notification service is asked to show a
 * withdrawn-access notice. The current account is then stored as the new reference. Dispose
 * detaches the four handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Container;
using Core.Tools.Application.Instrumentation.Log;
using Mobile.Domain.CId.Account;
using Mobile.Domain.Connection;
using Mobile.Domain.Extensions;
using Mobile.Domain.Repositories.Account;
using Mobile.Domain.User;
using Mobile.Domain.Account;

namespace Mobile.Infrastructure.Account;

[Export(InstanceKind.Single, typeof(ICurrentAccountAccessRevokeMonitor))]
public class CurrentAccountAccessRevokeMonitor : ICurrentAccountAccessRevokeMonitor, IDisposable
{
    private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(CurrentAccountAccessRevokeMonitor));
    private readonly IAccountsFromAllBrokersRepository _accountsFromAllBrokersRepository;
    private readonly ICIdLoggedInUserService _cIdLoggedInUserService;
    private readonly ICurrentTraderAccountProvider _currentTraderAccountProvider;
    private readonly ISharingAccountsNotificationService _sharingAccountsNotificationService;
    /// <summary>
    /// Keyed by user id, so after a user switch the remembered account is compared only for the
    /// user who owned it; entries are overwritten but never removed.
    /// </summary>
    private readonly Dictionary<long, ICIdTraderAccount> _lastLoggedInTraderAccounts = [];

    public CurrentAccountAccessRevokeMonitor(ICIdLoggedInUserService cIdLoggedInUserService, ICurrentTraderAccountProvider currentTraderAccountProvider, IAccountsFromAllBrokersRepository accountsFromAllBrokersRepository, ISharingAccountsNotificationService sharingAccountsNotificationService)
    {
        _cIdLoggedInUserService = cIdLoggedInUserService;
        _currentTraderAccountProvider = currentTraderAccountProvider;
        _accountsFromAllBrokersRepository = accountsFromAllBrokersRepository;
        _sharingAccountsNotificationService = sharingAccountsNotificationService;

        _cIdLoggedInUserService.ProfileUpdated += ShowNotificationIfNeeded;
        _currentTraderAccountProvider.IsReadyChanged += ShowNotificationIfNeeded;
        _accountsFromAllBrokersRepository.IsReadyChanged += ShowNotificationIfNeeded;
        _currentTraderAccountProvider.CurrentTraderAccountChanged += ShowNotificationIfNeeded;
        // Covers the case where everything is already ready before any event fires; with no stored
        // entry yet, this first pass only records the current account.
        ShowNotificationIfNeeded();
    }

    /// <summary>
    /// Revoked means no linked account matches on all three of trader login, plant id and
    /// environment, so an empty linked list makes any stored account count as revoked.
    /// </summary>
    private bool AccountWasRevoked(ICIdTraderAccount lastTraderAccount)
    {
        return !_accountsFromAllBrokersRepository.AllLinkedAccounts.Any(a => a.TraderLogin == lastTraderAccount.TraderLogin
                                                                             && a.PlantId == lastTraderAccount.PlantId
                                                                             && a.Environment == lastTraderAccount.Environment);
    }

    private void ShowNotificationIfNeeded()
    {
        // Returning early leaves the map untouched, so the comparison resumes against the old
        // account once both sources report ready.
        if (_accountsFromAllBrokersRepository.IsNotReady() || _currentTraderAccountProvider.IsNotReady())
        {
            _logger.Info("Accounts or current account provider is not ready");
            return;
        }

        if (_cIdLoggedInUserService.LoggedInUser == null || _currentTraderAccountProvider.CurrentTraderAccount == null)
        {
            _logger.Info("User or current account is not ready");
            return;
        }

        var currentLoggedInUserId = _cIdLoggedInUserService.LoggedInUser.UserId;

        // lastAccount stays null when this user has no entry yet, which skips the revoke check
        // below.
        _lastLoggedInTraderAccounts.TryGetValue(currentLoggedInUserId, out var lastAccount);

        // Example: user 7 had account L1 stored and the repository now lists only L2, so L1 is
        // reported as revoked; if L1 were still listed, nothing is shown.
        if (lastAccount != null && AccountWasRevoked(lastAccount))
        {
            _sharingAccountsNotificationService.ShowNotificationAboutWithdrawnAccessIfNeeded(lastAccount);
        }

        // Stored after the check, so the next event compares against this account rather than the
        // one just tested.
        _lastLoggedInTraderAccounts[currentLoggedInUserId] = _currentTraderAccountProvider.CurrentTraderAccount;
    }

    public void Dispose()
    {
        _cIdLoggedInUserService.ProfileUpdated -= ShowNotificationIfNeeded;
        _currentTraderAccountProvider.IsReadyChanged -= ShowNotificationIfNeeded;
        _accountsFromAllBrokersRepository.IsReadyChanged -= ShowNotificationIfNeeded;
        _currentTraderAccountProvider.CurrentTraderAccountChanged -= ShowNotificationIfNeeded;
    }
}
