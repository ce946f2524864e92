/*
 * Checks the app start. A run with a token is started once so that its data folder keeps the
 * token. A new run on that folder then connects to both servers and logs in, while a run without a
 * token connects but stays logged out.
 */
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Connection;
using Mobile.Infrastructure.Connection;
using Xunit;

namespace Mobile.Tests;

public class StartTests
{
    [Fact]
    public async Task AppStartsConnectsToBothServersAndLogsInWithTheStoredToken()
    {
        string dataFolder;

        // The first run is disposed before the second one opens the same folder.
        using (var first = new AppRun("token-bob"))
        {
            await first.App.Start();
            dataFolder = first.DataFolder;
        }

        using var run = new AppRun(dataFolder: dataFolder);
        await run.App.Start();

        Assert.True(run.App.Get<CIdCommunicator>().IsReady);
        Assert.True(run.App.Get<ServerCommunicator>().IsReady);
        // The logged-in user proves that the token written by the first run was read back from
        // disk.
        Assert.Equal(1002, run.App.Get<ICIdMainConnectionStatusProvider>().LoggedInUser.UserId);
    }

    [Fact]
    public async Task AppWithoutATokenStartsLoggedOut()
    {
        using var run = new AppRun();

        await run.App.Start();

        Assert.True(run.App.Get<CIdCommunicator>().IsReady);
        Assert.Null(run.App.Get<ICIdMainConnectionStatusProvider>().LoggedInUser);
    }
}
