/*
 * Creates popup notifications that report a null DismissInterval and are shown and removed through
 * the popup service. The factory holds a single popup service and passes it to each notification
 * it creates. Each notification then hands itself to that service to show itself or to close
 * immediately.
 */
using System;
using Core.Container;
using Mobile.Domain.PopupNotifications;
using Mobile.ViewModels.Notifications;

namespace Mobile.Infrastructure.Notifications
{
    public sealed class HangingPopupNotification : IHangingPopupNotification
    {
        private readonly IPopupNotificationService _popupNotificationService;

        public HangingPopupNotification(IPopupNotificationService popupNotificationService, string title, string description)
        {
            _popupNotificationService = popupNotificationService;
            Title = title;
            Description = description;
        }

        public string Title { get; }
        public string Description { get; }
        public TimeSpan? DismissInterval => null;

        public void Show()
        {
            _popupNotificationService.ShowNotification(this);
        }

        public void Close()
        {
            _popupNotificationService.CloseNotificationImmediately(this);
        }
    }

    [Export(InstanceKind.Single, typeof(IHangingPopupNotificationFactory))]
    public sealed class HangingPopupNotificationFactory : IHangingPopupNotificationFactory
    {
        private readonly IPopupNotificationService _popupNotificationService;

        public HangingPopupNotificationFactory(IPopupNotificationService popupNotificationService)
        {
            _popupNotificationService = popupNotificationService;
        }

        /// <summary>
        /// Each call returns a new notification; title and description are kept exactly as given.
        /// </summary>
        public IHangingPopupNotification CreateInformation(string title, string description)
        {
            return new HangingPopupNotification(_popupNotificationService, title, description);
        }
    }
}
