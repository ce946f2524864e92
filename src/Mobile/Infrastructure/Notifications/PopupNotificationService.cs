/*
 * Relays popup notifications to subscribers through three events: Added on show, BroughtIntoView
 * on request, and Removed on close. A close can happen at once or after a delay. The delayed path
 * creates one main-thread timer per call and keeps it in a set so Dispose can reach any still
 * pending. Each timer removes and disposes itself when it fires.
 */
using System;
using System.Collections.Generic;
using Core.Container;
using Core.Tools.Extensions;
using Core.Tools.Timers;
using Core.Tools.Timers.PowerConsumingTimer;
using Core.Tools.Timers.Timer;
using JetBrains.Annotations;
using Mobile.Domain.PopupNotifications;
using Mobile.ViewModels.Notifications;

namespace Mobile.Infrastructure.Notifications
{
    [Export(InstanceKind.Single, typeof(IMobileNotificationAggregator), typeof(IPopupNotificationService))]
    public sealed class PopupNotificationService : IPopupNotificationService
    {
        private readonly HashSet<IPowerConsumingMainThreadTimer> _activeTimers = new();
        private readonly IPowerConsumingMainThreadTimerFactory _timerFactory;

        public PopupNotificationService(IPowerConsumingMainThreadTimerFactory timerFactory)
        {
            _timerFactory = timerFactory;
        }

        public event Action<IPopupNotification>? Added;

        public event Action<IPopupNotification>? BroughtIntoView;

        public event Action<IPopupNotification>? Removed;

        public void ShowNotification([NotNull] IPopupNotification notification)
        {
            Added.Raise(notification);
        }

        public void CloseNotificationWithDelay([NotNull] IPopupNotification notification)
        {
            // The timer is periodic, but it is disposed inside its first tick, so Removed is
            // raised once per call.
            IPowerConsumingMainThreadTimer timer = _timerFactory.Create(ScheduleMode.Periodic);
            // The notification's own interval is used when it has one; otherwise the shared
            // default applies.
            timer.Interval = notification.DismissInterval ?? PopupNotificationConstants.DefaultDismissInterval;
            timer.Tick += OnTimerTick;
            
            // Holding the timer here keeps it reachable until it fires or the service is disposed.
            _activeTimers.Add(timer);
            
            timer.Start();

            return;

            void OnTimerTick()
            {
                Removed.Raise(notification);

                _activeTimers.Remove(timer);
                timer.Dispose();
            }
        }

        public void BringNotificationIntoViewNotification([NotNull] IPopupNotification notification)
        {
            BroughtIntoView.Raise(notification);
        }

        public void CloseNotificationImmediately([NotNull] IPopupNotification notification)
        {
            Removed.Raise(notification);
        }

        public void Dispose()
        {
            // Pending timers are disposed without raising Removed for their notifications.
            _activeTimers.DisposeAll();
        }
    }
}
