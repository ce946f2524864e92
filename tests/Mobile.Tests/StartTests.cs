using Mobile.Domain.Application.Configuration;
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Connection;
using Mobile.Droid;
using Mobile.Infrastructure.Connection;
using Stubs;
using Xunit;

namespace Mobile.Tests;

public class StartTests
{
    [Fact]
    public async Task AppStartsConnectsToBothServersAndLogsInWithTheStoredToken()
    {
        using var server = new StandInServer();
        var dataFolder = Directory.CreateTempSubdirectory("mobile-tests").FullName;

        using (var first = StartApplication(server, dataFolder))
        {
            first.Get<IOAuthTokenStorage>().Set("token-bob");
            await first.Start();
        }

        using var app = StartApplication(server, dataFolder);
        await app.Start();

        Assert.True(app.Get<CIdCommunicator>().IsReady);
        Assert.True(app.Get<ServerCommunicator>().IsReady);
        Assert.Equal(1002, app.Get<ICIdMainConnectionStatusProvider>().LoggedInUser.UserId);
    }

    [Fact]
    public async Task AppWithoutATokenStartsLoggedOut()
    {
        using var server = new StandInServer();
        using var app = StartApplication(server, Directory.CreateTempSubdirectory("mobile-tests").FullName);

        await app.Start();

        Assert.True(app.Get<CIdCommunicator>().IsReady);
        Assert.Null(app.Get<ICIdMainConnectionStatusProvider>().LoggedInUser);
    }

    private static MobileApplication StartApplication(StandInServer server, string dataFolder)
    {
        return new MobileApplication(new ApplicationSettings
        {
            DataFolder = dataFolder,
            CIdEndPoint = server.EndPoint(ServerKind.CId),
            TradingEndPoint = server.EndPoint(ServerKind.Trading)
        });
    }
}
