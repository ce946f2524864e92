// Does the phone's part: starts the stand-in servers, starts the app against them with a data
// folder and a signed-in user's token, and prints what the app then holds.
// Usage: dotnet run --project examples/Host -- [data folder] [token]
using Mobile.Domain.Application.Configuration;
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Connection;
using Mobile.Droid;
using Core.Tools.Application.Instrumentation.Performance.Trackers;
using Core.Tools.Threading.Dispatcher;
using Mobile.AlgoModel.Chart;
using Mobile.Domain.ChartFrames;
using Mobile.Domain.TrendBars;
using Mobile.Domain.Context;
using Mobile.Domain.Extensions;
using Mobile.Domain.Symbols;
using Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab;
using Mobile.ViewModels.Chart.FullScreenChart.Sheet;
using Mobile.Infrastructure.Connection;
using Mobile.Infrastructure.Conversion;
using Mobile.Infrastructure.Partner;
using Mobile.Infrastructure.WebView;
using Mobile.ViewModels.Base;
using Mobile.ViewModels.Controls.AddPlugin;
using Mobile.ViewModels.Services.Navigation;
using Stubs;

using var server = new StandInServer();
var dataFolder = args.Length > 0 ? args[0] : Directory.CreateTempSubdirectory("mobile-host").FullName;
var token = args.Length > 1 ? args[1] : server.Seed.Users[0].Token;

using var app = new MobileApplication(new ApplicationSettings
{
    DataFolder = dataFolder,
    CIdEndPoint = server.EndPoint(ServerKind.CId),
    TradingEndPoint = server.EndPoint(ServerKind.Trading)
}, new RecordingAnalyticService(), new RecordingBrowserService(), new ScriptedDialogPresenter());
app.Get<IOAuthTokenStorage>().Set(token);
var authMeasured = new TaskCompletionSource();
app.Get<IServerAuthTimeMeasurementTracker>().AllMeasurementsReadyChanged += () => authMeasured.TrySetResult();
await app.Start();

var user = app.Get<ICIdMainConnectionStatusProvider>().LoggedInUser;
Console.WriteLine($"Data folder: {dataFolder}");
Console.WriteLine(user == null ? "Logged in: nobody" : $"Logged in: {user.Nickname} (user {user.UserId})");
Console.WriteLine($"Account server ready: {app.Get<CIdCommunicator>().IsReady}");
Console.WriteLine($"Trading server ready: {app.Get<ServerCommunicator>().IsReady}");

// The telemetry of the trading connection and of the trader log-in, once its first quote came.
await Task.WhenAny(authMeasured.Task, Task.Delay(TimeSpan.FromSeconds(5)));
Console.WriteLine("Connection telemetry: " + Format(app.Get<IServerConnectionTimeMeasurementTracker>()));
Console.WriteLine("Auth telemetry: " + Format(app.Get<IServerAuthTimeMeasurementTracker>()));

// The plugin buttons: the add button inserts a sample button, whose tap opens its sheet.
var navigation = app.Get<INavigationService>();
await app.Get<IUIThreadDispatcher>().ExecuteAsync(() =>
{
    var buttons = app.Get<IPluginButtonsControlViewModel>();
    buttons.Buttons.Single().TapCommand.Execute(null);
    buttons.Buttons[0].TapCommand.Execute(null);
    Console.WriteLine($"Plugin buttons: {string.Join(", ", buttons.Buttons.Select(button => button.Title))}");
    Console.WriteLine($"Open sheet: {((ITitleProvider)navigation.OpenViewModels[^1]).Title}");
});

// The chart period sheet: the favourite periods by kind and value, the picker button last.
var period = new ChartFramePeriodContext(app.Get<IMainThreadDispatcher>(), new StandardTimeFramePeriod(TimeFrame.H1));
await app.Get<IUIThreadDispatcher>().ExecuteAsync(() => Console.WriteLine("Period sheet: " + string.Join(", ",
    app.Get<IChartFramePeriodSheetViewModelFactory>().Create(app.Get<IThreadSafeChartContext>(), period, new ChartJsonContext())
        .Items.Select(item => item is IFavoriteChartFramePeriodViewModel favourite ? favourite.Title : "More..."))));

// The symbol overview's main tab for EURUSD, whose cards are built once the charts are ready.
await app.Get<ISymbolRepository>().ReadyAsync();
ISymbol eurusd = null;
SymbolOverviewMainTabViewModel overview = null;
await app.Get<IMainThreadDispatcher>().ExecuteAsync(() => eurusd = app.Get<ISymbolRepository>().GetSymbolModelByName("EURUSD").Result.SymbolModel);
await app.Get<IUIThreadDispatcher>().ExecuteAsync(() =>
{
    overview = app.Get<Func<ISymbolContext, long?, SymbolOverviewMainTabViewModel>>()(new SymbolContext(eurusd), null);
    overview.OnActivated();
});
while (overview.SymbolOverviewPluginsCardViewModel == null)
{
    await Task.Delay(20);
}

Console.WriteLine($"Symbol overview: {overview.Title} of {overview.SymbolOverviewDetailsCardViewModel.SymbolContext.Symbol.Name}, cards built");

// What the phone delivers: the deep link the app was opened by, the install's referral
// parameters and a message a web view posted.
app.Get<IMiriNexDeepLinkIBParametersDetector>().SaveIBParametersFromDeepLinkIfExist("https://app.example/open?u=partner1&utm_source=host");
await app.Get<IUIThreadDispatcher>().ExecuteAsync(() => app.Get<IBranchParametersListener>()
    .OnBranchParametersReceived(new Dictionary<string, object> { ["af_sub4"] = "12345", ["af_sub3"] = "plant-x" }));
Console.WriteLine($"Web view message routed to: {app.Get<IWebViewMessageTypeParser>().Parse("{\"type\":\"Invite/friend\"}")}");

static string Format(ITechDataProvider provider) =>
    string.Join(", ", provider.ToDictionary().Select(pair => $"{pair.Key}={pair.Value}"));
