/*
 * Shared default: popup notifications are dismissed after five seconds.
 */
using System;

namespace Mobile.Domain.PopupNotifications;

public static class PopupNotificationConstants
{
    public static readonly TimeSpan DefaultDismissInterval = TimeSpan.FromSeconds(5);
}
