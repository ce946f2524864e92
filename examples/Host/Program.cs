// Does the phone's part: starts the stand-in servers, starts the app against them with a data
// folder and a signed-in user's token, and prints what the app then holds.
// Usage: dotnet run --project examples/Host -- [data folder] [token]
using Mobile.Domain.Application.Configuration;
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Connection;
using Mobile.Droid;
using Mobile.Infrastructure.Connection;
using Stubs;

using var server = new StandInServer();
var dataFolder = args.Length > 0 ? args[0] : Directory.CreateTempSubdirectory("mobile-host").FullName;
var token = args.Length > 1 ? args[1] : server.Seed.Users[0].Token;

using var app = new MobileApplication(new ApplicationSettings
{
    DataFolder = dataFolder,
    CIdEndPoint = server.EndPoint(ServerKind.CId),
    TradingEndPoint = server.EndPoint(ServerKind.Trading)
}, new RecordingAnalyticService());
app.Get<IOAuthTokenStorage>().Set(token);
await app.Start();

var user = app.Get<ICIdMainConnectionStatusProvider>().LoggedInUser;
Console.WriteLine($"Data folder: {dataFolder}");
Console.WriteLine(user == null ? "Logged in: nobody" : $"Logged in: {user.Nickname} (user {user.UserId})");
Console.WriteLine($"Account server ready: {app.Get<CIdCommunicator>().IsReady}");
Console.WriteLine($"Trading server ready: {app.Get<ServerCommunicator>().IsReady}");
