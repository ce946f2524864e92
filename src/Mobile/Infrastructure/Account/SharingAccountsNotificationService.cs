/*
 * Shows information-style hanging popups about account-sharing changes: access granted, access
 * withdrawn, and a manager declining access. Each public method filters through the visibility
 * calculator and the status from the sharing status detection service, then formats a localized
 * message with the account's trader login. Popups it shows are kept in a list until the
 * notification aggregator reports them removed, or until sign-out, which closes and forgets all of
 * them. The Lazy dependencies are resolved only on first use of Value.
 */
using System;
using System.Collections.Generic;
using Core.Container;
using Core.Tools.Application.Instrumentation.Log;
using Mobile.Domain.CId.Account;
using Mobile.Domain.Connection;
using Mobile.Domain.PopupNotifications;
using Mobile.Domain.TestInstrumentation;
using Mobile.Domain.User;
using Mobile.Domain.Account;
using Mobile.Domain.Broker;
using Mobile.LocalizedStrings;
using Mobile.ViewModels.Notifications;
using Core.Tools.Extensions;

namespace Mobile.Infrastructure.Account;

[Export(InstanceKind.Single, typeof(ISharingAccountsNotificationService))]
public class SharingAccountsNotificationService : MemoryTrackingObject, ISharingAccountsNotificationService, IDisposable
{
    private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(SharingAccountsNotificationService));
    /// <summary>
    /// Resolved on first access to Value, so construction of this service does not build these
    /// dependencies.
    /// </summary>
    private readonly Lazy<IBrokerIsSuspendedProvider> _brokerIsSuspendedProviderLazy;
    private readonly ICIdMainConnectionStatusProvider _cIdMainConnectionStatusProvider;
    private readonly Lazy<ICurrentTraderAccountProvider> _currentTraderAccountProviderLazy;
    private readonly IHangingPopupNotificationFactory _hangingPopupNotificationFactory;
    /// <summary>
    /// Popups shown here that have not yet been reported removed by the aggregator; sign-out closes
    /// whatever is left.
    /// </summary>
    private readonly List<IHangingPopupNotification> _hangingPopupNotifications;
    private readonly IMobileNotificationAggregator _notificationAggregator;
    private readonly Lazy<ISharedAccountNotificationVisibilityCalculator> _sharedAccountNotificationVisibilityCalculatorLazy;
    private readonly ISharingStatusDetectionService _sharingStatusDetectionService;

    public SharingAccountsNotificationService(IHangingPopupNotificationFactory hangingPopupNotificationFactory, ISharingStatusDetectionService sharingStatusDetectionService, Lazy<ISharedAccountNotificationVisibilityCalculator> sharedAccountNotificationVisibilityCalculatorLazy, IMobileNotificationAggregator notificationAggregator, ICIdMainConnectionStatusProvider cIdMainConnectionStatusProvider, Lazy<ICurrentTraderAccountProvider> currentTraderAccountProviderLazy, Lazy<IBrokerIsSuspendedProvider> brokerIsSuspendedProviderLazy)
    {
        _hangingPopupNotificationFactory = hangingPopupNotificationFactory;
        _sharingStatusDetectionService = sharingStatusDetectionService;
        _sharedAccountNotificationVisibilityCalculatorLazy = sharedAccountNotificationVisibilityCalculatorLazy;
        _notificationAggregator = notificationAggregator;
        _cIdMainConnectionStatusProvider = cIdMainConnectionStatusProvider;
        _currentTraderAccountProviderLazy = currentTraderAccountProviderLazy;
        _brokerIsSuspendedProviderLazy = brokerIsSuspendedProviderLazy;
        _hangingPopupNotifications = [];
        _notificationAggregator.Removed += NotificationAggregatorOnRemoved;
        _cIdMainConnectionStatusProvider.SignedOut += OnCIdMainConnectionStatusProviderSignedOut;
    }

    /// <summary>
    /// Checks run in order: suspended broker first, then visibility, then sharing status; statuses
    /// other than the two handled cases show nothing.
    /// </summary>
    public void ShowNotificationAboutGrantedAccessIfNeeded(ICIdTraderAccount account)
    {
        if (_brokerIsSuspendedProviderLazy.Value.IsSuspended(account.BrokerName))
        {
            _logger.Info("Notification about account granted access is not shown because broker is suspended");
            return;
        }

        if (!_sharedAccountNotificationVisibilityCalculatorLazy.Value.ShouldShow(account))
        {
            _logger.Info("Notification about account granted access is not shown");
            return;
        }

        var status = _sharingStatusDetectionService.GetStatus(account);

        _logger.Info("'Granted' Access Notification with status {0} showing", status);

        switch (status)
        {
            case AccountSharingStatus.GrantedAccess:
                ShowNotification(MobileStrings.AccessTo_0_HasBeenSharedWithYou.Format(account.TraderLogin));
                break;
            case AccountSharingStatus.GrantedManagement:
                // A GrantedManagement account that has a parent account id is treated as a sub
                // account and gets no popup, while GrantedAccess has no such check.
                if (account.ParentAccountId.HasValue)
                {
                    _logger.Info("Notification about account granted access is not shown because it is sub account");
                    return;
                }

                ShowNotification(MobileStrings.YouHaveBeenGrantedAccessTo_0.Format(account.TraderLogin));
                break;
        }
    }

    /// <summary>
    /// Unlike the granted path, there is no broker suspension check here.
    /// </summary>
    public void ShowNotificationAboutWithdrawnAccessIfNeeded(ICIdTraderAccount account)
    {
        if (!_sharedAccountNotificationVisibilityCalculatorLazy.Value.ShouldShow(account))
        {
            _logger.Info("Notification about account withdrawn access is not shown");
            return;
        }

        // Skipped when the account compares equal with == to the current one, so no withdrawal
        // notice is shown for the account currently selected.
        if (_currentTraderAccountProviderLazy.Value.CurrentTraderAccount == account)
        {
            _logger.Info("Notification about account withdrawn access is not shown because it is current account");
            return;
        }

        var status = _sharingStatusDetectionService.GetStatus(account);

        _logger.Info("'Withdrawn' Access Notification with status {0} showing", status);

        switch (status)
        {
            case AccountSharingStatus.GrantedAccess:
                ShowNotification(string.Format(MobileStrings.YourAccessRightsToAccount_0_HaveBeenWithdrawnPleaseContactAccountOwnerForMoreInformation, account.TraderLogin));
                break;
            case AccountSharingStatus.GrantedManagement:
            // GrantedManagement and RequestedManagement share the shorter message, which lacks the
            // advice to contact the account owner.
            case AccountSharingStatus.RequestedManagement:
                ShowNotification(string.Format(MobileStrings.YourAccessRightsToAccount_0_HaveBeenWithdrawn, account.TraderLogin));
                break;
        }
    }

    /// <summary>
    /// Continues when either version passes the visibility check, and shows a popup only when the
    /// status moved from RequestedManagement to GrantedManagement. Example: old RequestedManagement
    /// and updated GrantedManagement shows the notice, while any other pair is logged and ignored.
    /// </summary>
    public void ShowNotificationAboutDecliningAccessIfNeeded(ICIdTraderAccount oldAccount, ICIdTraderAccount updatedAccount)
    {
        if (!_sharedAccountNotificationVisibilityCalculatorLazy.Value.ShouldShow(oldAccount) && !_sharedAccountNotificationVisibilityCalculatorLazy.Value.ShouldShow(updatedAccount))
        {
            _logger.Info("Notification about account declining access is not shown");
            return;
        }

        var oldStatus = _sharingStatusDetectionService.GetStatus(oldAccount);
        var updatedStatus = _sharingStatusDetectionService.GetStatus(updatedAccount);

        if (updatedStatus != AccountSharingStatus.GrantedManagement || oldStatus != AccountSharingStatus.RequestedManagement)
        {
            _logger.Info("Notification about account declining access is not shown because status is not correct");
            return;
        }

        _logger.Info("'Declined' Access Notification showing");
        ShowNotification(string.Format(MobileStrings.TheManagerOfAccount_0_HasDeclinedHisAccessToYourAccount, updatedAccount.TraderLogin));
    }

    #region private members

    private void OnCIdMainConnectionStatusProviderSignedOut()
    {
        // Loops over a copy, so the loop stays valid even if closing a popup reaches
        // NotificationAggregatorOnRemoved and changes the list.
        foreach (var popup in _hangingPopupNotifications.ToArray())
            popup.Close();
        // Cleared afterwards so that no closed popup stays tracked, whether or not removal events
        // arrived.
        _hangingPopupNotifications.Clear();
    }

    private void NotificationAggregatorOnRemoved(IPopupNotification notification)
    {
        // Only hanging popups are tracked, so other notification kinds are ignored; removing a
        // popup that is not in the list changes nothing.
        if (notification is IHangingPopupNotification popup)
        {
            _hangingPopupNotifications.Remove(popup);
        }
    }

    /// <summary>
    /// Every popup uses the same localized Info title; it is added to the tracking list only after
    /// Show returns.
    /// </summary>
    private void ShowNotification(string description)
    {
        var notification = _hangingPopupNotificationFactory.CreateInformation(MobileStrings.Info, description);
        notification.Show();
        _hangingPopupNotifications.Add(notification);
    }

    /// <summary>
    /// Detaches the two handlers subscribed in the constructor; popups still open are not closed
    /// here.
    /// </summary>
    public void Dispose()
    {
        _notificationAggregator.Removed -= NotificationAggregatorOnRemoved;
        _cIdMainConnectionStatusProvider.SignedOut -= OnCIdMainConnectionStatusProviderSignedOut;
    }

    #endregion
}
