using Mobile.Domain.PopupNotifications;

namespace Mobile.ViewModels.Notifications;

/// <summary>
/// Tells the views which popups to show, bring forward and remove.
/// </summary>
public interface IMobileNotificationAggregator
{
    event Action<IPopupNotification>? Added;
    event Action<IPopupNotification>? BroughtIntoView;
    event Action<IPopupNotification>? Removed;
}
