using System.Collections.Concurrent;
using Mobile.Domain.Account;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.CId.Account;
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Connection;
using Mobile.Domain.Extensions;
using Mobile.Domain.PopupNotifications;
using Mobile.Domain.Repositories.Account;
using Mobile.Domain.Time;
using Mobile.Infrastructure.Connection;
using Mobile.ViewModels.Notifications;
using Xunit;

namespace Mobile.Tests.Infrastructure;

public class AccountNotificationsTests
{
    [Fact]
    public async Task AccountWithdrawnBetweenTwoChecksShowsTheWithdrawnPopup()
    {
        using var run = new AppRun("token-frank");
        var popups = Popups(run);
        await run.App.Start();
        var current = run.Get<ICurrentTraderAccountProvider>();
        // Waits until the current account is ready and is 6002, the first account of the seed
        // user, before changing anything. No popup may be shown yet.
        await run.WaitUntil(() => current.IsReady && current.CurrentTraderAccount?.TraderLogin == 6002);
        Assert.Empty(popups);

        var frank = run.Server.Seed.Users.Single(user => user.Nickname == "frank");
        // Removing that account on the server and pushing the new list makes the client find the
        // current account gone and show the withdrawn popup.
        frank.Accounts.RemoveAt(0);
        run.Server.PushAccountList(frank);

        await run.WaitUntil(() => popups.Count == 1);
        Assert.Equal("Your access rights to account 6002 have been withdrawn. Please contact the account owner for more information.", popups.Single().Description);
    }

    [Fact]
    public async Task SharingTransitionsShowTheirPopupsUntilSignOut()
    {
        using var run = new AppRun("token-frank");
        var popups = Popups(run);
        var removed = new ConcurrentQueue<IPopupNotification>();
        run.Get<IMobileNotificationAggregator>().Removed += removed.Enqueue;
        await run.App.Start();
        // Waits at most ten seconds for the accounts repository to be ready before calling the
        // service.
        await run.Get<IAccountsFromAllBrokersRepository>().ReadyAsync().WaitAsync(TimeSpan.FromSeconds(10));
        var service = run.Get<ISharingAccountsNotificationService>();
        // Builds an account with the given login and rights. Parent and broker have defaults, so
        // each call changes only what its case needs.
        CIdTraderAccount Account(long login, AccountAccessRights rights, long? parent = null, string broker = "Broker B") =>
            new(login, "plant-b", "live", broker, parent, "t", rights, false);

        // Only 7001 (view access), 7003 (management with no parent), 7006 (withdrawn request) and
        // 7007 (request turned into management) show popups. A parent, a different broker, owner
        // rights, or a move from view access to management show none.
        service.ShowNotificationAboutGrantedAccessIfNeeded(Account(7001, AccountAccessRights.ViewAccess));
        service.ShowNotificationAboutGrantedAccessIfNeeded(Account(7002, AccountAccessRights.Management, parent: 1));
        service.ShowNotificationAboutGrantedAccessIfNeeded(Account(7003, AccountAccessRights.Management));
        service.ShowNotificationAboutGrantedAccessIfNeeded(Account(7004, AccountAccessRights.ViewAccess, broker: "Broker C"));
        service.ShowNotificationAboutGrantedAccessIfNeeded(Account(7005, AccountAccessRights.Owner));
        service.ShowNotificationAboutWithdrawnAccessIfNeeded(Account(7006, AccountAccessRights.ManagementRequested));
        service.ShowNotificationAboutDecliningAccessIfNeeded(Account(7007, AccountAccessRights.ManagementRequested), Account(7007, AccountAccessRights.Management));
        service.ShowNotificationAboutDecliningAccessIfNeeded(Account(7008, AccountAccessRights.ViewAccess), Account(7008, AccountAccessRights.Management));

        Assert.Equal(new[]
        {
            "Access to 7001 has been shared with you",
            "You have been granted access to 7003",
            "Your access rights to account 7006 have been withdrawn",
            "The manager of account 7007 has declined his access to your account"
        }, popups.Select(popup => popup.Description));
        // Every popup has the title Info.
        Assert.All(popups, popup => Assert.Equal("Info", popup.Title));

        // Logging in with an expired token signs out, which removes every shown popup in the order
        // they were shown.
        run.Get<IOAuthTokenStorage>().Set("token-expired");
        await run.Get<CIdLoginService>().LogInAsync();
        Assert.Equal(popups.ToArray(), removed.ToArray());
    }

    [Fact]
    public async Task ReadyMonitorsAreTheTradingSessionTheServerAndItsClock()
    {
        using var run = new AppRun("token-alice");
        await run.App.Start();

        var monitors = run.Get<IReadyMonitorProvider>().GetReadyMonitors().ToArray();

        // The monitors are exactly these three, in this order, and all of them become ready.
        Assert.Equal(new IReadyStatusProvider[] { run.Get<ITradingAccountInfoRepository>(), run.Get<IServerCommunicator>(), run.Get<ITimeService>() }, monitors);
        await run.WaitUntil(() => monitors.All(monitor => monitor.IsReady));
    }

    /// <summary>
    /// Collects each added popup in order. It is called before Start so early popups are not
    /// missed.
    /// </summary>
    private static ConcurrentQueue<IPopupNotification> Popups(AppRun run)
    {
        var popups = new ConcurrentQueue<IPopupNotification>();
        run.Get<IMobileNotificationAggregator>().Added += popups.Enqueue;
        return popups;
    }
}
