/*
 * Contract for building an information-kind hanging popup notification from a title and a
 * description.
 */
namespace Mobile.Domain.PopupNotifications;

public interface IHangingPopupNotificationFactory
{
    IHangingPopupNotification CreateInformation(string title, string description);
}
