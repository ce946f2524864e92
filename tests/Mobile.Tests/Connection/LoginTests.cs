using Core.Protobuf.Server;
using Core.Tools.Application.Instrumentation.Performance.Trackers;
using Mobile.Domain.Account;
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Connection;
using Mobile.Infrastructure.Connection;
using Stubs;
using Xunit;

namespace Mobile.Tests.Connection;

public class LoginTests
{
    [Fact]
    public async Task StoredTokenLogsInAsTheSeedUser()
    {
        using var server = new StandInServer();
        var container = new TestContainer(server: server);
        container.Get<IOAuthTokenStorage>().Set("token-alice");
        var login = container.Get<CIdLoginService>();
        CIdLoggedInEventArgs loggedIn = null;
        login.LoggedIn += args => loggedIn = args;
        await container.Get<CIdCommunicator>().ConnectAsync();

        // A null result means success, and the LoggedIn event has fired by the time the call
        // returns.
        Assert.Null(await login.LogInAsync());

        Assert.Equal(1001, loggedIn.UserProfile.UserId);
        Assert.Equal("alice", login.LoggedInUser.Nickname);
    }

    [Fact]
    public async Task ExpiredTokenSignsOutAndIsDropped()
    {
        using var server = new StandInServer();
        var container = new TestContainer(server: server);
        container.Get<IOAuthTokenStorage>().Set("token-expired");
        var login = container.Get<CIdLoginService>();
        var signedOut = false;
        login.SignedOut += () => signedOut = true;
        await container.Get<CIdCommunicator>().ConnectAsync();

        // The expired token yields AuthenticationTokenExpired, raises SignedOut, and leaves no
        // logged-in user and no stored token.
        Assert.Equal(AuthenticationError.AuthenticationTokenExpired, await login.LogInAsync());

        Assert.True(signedOut);
        Assert.Null(login.LoggedInUser);
        Assert.Null(container.Get<IOAuthTokenStorage>().Token);
    }

    [Fact]
    public async Task RefusedTraderTokenLeavesTheAccountUnauthorized()
    {
        using var run = new AppRun("token-alice");
        // Trader auth requests are held back so the account token can be changed on the server
        // before the request is answered.
        run.Server.HoldBack<ProtoTraderAuthReq>();
        await run.App.Start();
        await run.WaitUntil(() => run.Get<ICurrentTraderAccountProvider>().CurrentTraderAccount != null);

        run.Server.Seed.Users[0].Accounts[0].Token = "acct-5001-renewed";
        run.Server.Release<ProtoTraderAuthReq>();
        // The fixed delay gives the released request time to be answered. Success is then ruled
        // out by absence: no auth success time is recorded, and the order repository never becomes
        // ready.
        await Task.Delay(300);

        Assert.Null(await run.OnMainAsync(() => run.Get<IServerAuthTimeMeasurementTracker>().ToDictionary()["cserver_auth_success_time"]));
        Assert.False(run.Get<Mobile.Domain.Trading.Orders.IOrderRepository>().IsReady);
    }
}
