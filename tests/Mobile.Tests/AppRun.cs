/*
 * Starts the mobile application against a fresh StandInServer, with a data folder and recording or
 * scripted services for analytics, browser and dialogs. It also gives tests helpers that run code
 * through the app's UI and main thread dispatchers and hand back results. Further helpers poll
 * until a condition or a stored text appears. Disposing releases the app first and then the
 * server.
 */
using Core.Tools.Threading.Dispatcher;
using Mobile.Domain.Application.Configuration;
using Mobile.Droid;
using Stubs;

namespace Mobile.Tests;

/// <summary>
/// The app started against the stand-in servers, as the host starts it.
/// </summary>
public sealed class AppRun : IDisposable
{
    /// <summary>
    /// Passing dataFolder lets a run reuse an earlier run's storage. A token, when given, is
    /// written to the token storage before any test calls App.Start.
    /// </summary>
    public AppRun(string token = null, string dataFolder = null, TimeSpan? trendbarRequestTimeout = null)
    {
        Server = new StandInServer();
        // With no folder given, each run gets its own new temporary subdirectory prefixed
        // "mobile-tests".
        DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("mobile-tests").FullName;
        // Property initializers run before this body, so Analytics, Browser and Dialogs are
        // already created when they are handed to the application.
        App = new MobileApplication(new ApplicationSettings
        {
            DataFolder = DataFolder,
            CIdEndPoint = Server.EndPoint(ServerKind.CId),
            TradingEndPoint = Server.EndPoint(ServerKind.Trading),
            TrendbarRequestTimeout = trendbarRequestTimeout ?? TimeSpan.FromSeconds(10)
        }, Analytics, Browser, Dialogs);

        if (token != null)
        {
            App.Get<Mobile.Domain.CId.Authentication.IOAuthTokenStorage>().Set(token);
        }
    }

    public StandInServer Server { get; }
    public RecordingAnalyticService Analytics { get; } = new();
    public RecordingBrowserService Browser { get; } = new();
    public ScriptedDialogPresenter Dialogs { get; } = new();
    public MobileApplication App { get; }
    public string DataFolder { get; }

    public T Get<T>() where T : class => App.Get<T>();

    public Task OnUI(Action action) => App.Get<IUIThreadDispatcher>().ExecuteAsync(action);

    public Task OnMain(Action action) => App.Get<IMainThreadDispatcher>().ExecuteAsync(action);

    /// <summary>
    /// ExecuteAsync takes an Action, so the value is captured through the closure and read only
    /// after the dispatched call has completed.
    /// </summary>
    public async Task<T> OnMainAsync<T>(Func<T> func)
    {
        T result = default;
        await OnMain(() => result = func());
        return result;
    }

    public async Task<T> OnUI<T>(Func<T> func)
    {
        T result = default;
        await App.Get<IUIThreadDispatcher>().ExecuteAsync(() => result = func());
        return result;
    }

    /// <summary>
    /// Waits until the condition, checked on the UI thread, holds; fails after ten seconds.
    /// </summary>
    public Task WaitUntil(Func<bool> condition) => WaitFor(() => OnUI(condition));

    /// <summary>
    /// Waits until the app's storage file holds the text; fails after ten seconds.
    /// </summary>
    public Task WaitUntilStored(string text)
    {
        var file = Path.Combine(DataFolder, "settings.json");
        // The existence check lets polling start before the app has written its first settings
        // file.
        return WaitFor(() => Task.FromResult(File.Exists(file) && File.ReadAllText(file).Contains(text)));
    }

    /// <summary>
    /// The condition is checked before the deadline, so a state that already holds returns at once.
    /// It is polled every 20 ms and throws only after a failed check past ten seconds.
    /// </summary>
    private static async Task WaitFor(Func<Task<bool>> condition)
    {
        var deadline = DateTime.UtcNow.AddSeconds(10);

        while (!await condition())
        {
            if (DateTime.UtcNow > deadline)
            {
                throw new TimeoutException("The app did not reach the expected state");
            }

            await Task.Delay(20);
        }
    }

    public void Dispose()
    {
        App.Dispose();
        Server.Dispose();
    }
}
