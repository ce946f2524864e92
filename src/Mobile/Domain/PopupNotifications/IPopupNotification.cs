using System;

namespace Mobile.Domain.PopupNotifications;

/// <summary>
/// A message shown over the app for a while.
/// </summary>
public interface IPopupNotification
{
    string Title { get; }
    string Description { get; }

    /// <summary>
    /// How long it stays when closed with a delay; null for the default.
    /// </summary>
    TimeSpan? DismissInterval { get; }
}
