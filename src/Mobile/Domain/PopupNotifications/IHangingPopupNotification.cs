namespace Mobile.Domain.PopupNotifications;

/// <summary>
/// A popup that stays until it is closed.
/// </summary>
public interface IHangingPopupNotification : IPopupNotification
{
    void Show();
    void Close();
}
