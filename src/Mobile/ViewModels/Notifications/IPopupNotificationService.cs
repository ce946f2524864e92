using Mobile.Domain.PopupNotifications;

namespace Mobile.ViewModels.Notifications;

public interface IPopupNotificationService : IMobileNotificationAggregator, IDisposable
{
    void ShowNotification(IPopupNotification notification);

    /// <summary>
    /// Removes the popup after its dismiss interval, timed on the main thread.
    /// </summary>
    void CloseNotificationWithDelay(IPopupNotification notification);

    void BringNotificationIntoViewNotification(IPopupNotification notification);
    void CloseNotificationImmediately(IPopupNotification notification);
}
