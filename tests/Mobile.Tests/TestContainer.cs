/*
 * Builds the app's object graph for tests with StrongInject from the registered modules, supplying
 * by hand what the modules take from outside: two dispatchers, the application settings and an
 * analytic service. The constructor uses the given data folder or creates one, points the settings
 * at the given servers' endpoints, and starts a Main and a UI dispatcher before anything is
 * resolved, so services that post work have threads to run it. Get resolves only the types this
 * class lists as IContainer<T>; any other type fails the cast at run time.
 */
using Core.Tools.Application.Instrumentation.Performance.Trackers;
using Core.Tools.Threading;
using Core.Tools.Threading.Dispatcher;
using Core.Tools.Timers.PowerConsumingTimer;
using Mobile.Domain.Application.Configuration;
using Mobile.Domain.Persistence;
using Mobile.Domain.Plugin;
using Mobile.Domain.Repositories.Collections.Filtering;
using Mobile.Domain.CId.Authentication;
using Mobile.Infrastructure.Connection;
using Mobile.Infrastructure.Persistence;
using StrongInject;
using Stubs;

namespace Mobile.Tests;

/// <summary>
/// The parts' modules joined as the app joins them, with the two app threads started.
/// </summary>
[RegisterModule(typeof(Core.GeneratedAssemblyModule))]
[RegisterModule(typeof(Core.Tools.Application.Instrumentation.Performance.Trackers.GeneratedAssemblyModule))]
[RegisterModule(typeof(Mobile.Connection.GeneratedAssemblyModule))]
[RegisterModule(typeof(Mobile.Domain.GeneratedAssemblyModule))]
[RegisterModule(typeof(Mobile.Infrastructure.GeneratedAssemblyModule))]
[RegisterModule(typeof(Mobile.Infrastructure.Persistence.GeneratedAssemblyModule))]
public partial class TestContainer
    : IContainer<IServerConnectionTimeMeasurementTracker>,
      IContainer<IServerAuthTimeMeasurementTracker>,
      IContainer<IPowerConsumingMainThreadTimerFactory>,
      IContainer<IFilteredRepositoryItemsCollectionFactory>,
      IContainer<IPersistenceService>,
      IContainer<IInviteAppNamePersistenceService>,
      IContainer<IPluginsPersistenceService>,
      IContainer<IFileStorage>,
      IContainer<IJsonPersistenceFormatter>,
      IContainer<IStorageMigrator>,
      IContainer<IOAuthTokenStorage>,
      IContainer<CIdCommunicator>,
      IContainer<ServerCommunicator>,
      IContainer<CIdLoginService>,
      IContainer<IPluginRepository>
{
    /// <summary>
    /// StrongInject takes these [Instance] fields as ready-made registrations for their types.
    /// </summary>
    [Instance] private readonly IMainThreadDispatcher _mainThreadDispatcher;
    [Instance] private readonly IUIThreadDispatcher _uiThreadDispatcher;
    [Instance] private readonly ApplicationSettings _settings;
    [Instance] private readonly Mobile.Domain.Analytic.IAnalyticService _analyticService = new RecordingAnalyticService();

    /// <param name="dataFolder">The app's data folder; a new temporary one when null.</param>
    /// <param name="server">The stand-in servers the app connects to, if any.</param>
    public TestContainer(string dataFolder = null, StandInServer server = null)
    {
        // A null folder gets a fresh temporary directory per container, so separate containers
        // never share files. Passing an existing folder is how tests restart on saved data.
        DataFolder = dataFolder ?? Directory.CreateTempSubdirectory("mobile-tests").FullName;
        _settings = new ApplicationSettings
        {
            DataFolder = DataFolder,
            CIdEndPoint = server?.EndPoint(ServerKind.CId),
            TradingEndPoint = server?.EndPoint(ServerKind.Trading)
        };
        Main = new SingleThreadDispatcher(ThreadKind.Main);
        UI = new SingleThreadDispatcher(ThreadKind.UserInterface);
        // Both dispatchers are running from construction on.
        Main.Start();
        UI.Start();
        _mainThreadDispatcher = Main;
        _uiThreadDispatcher = UI;
    }

    public string DataFolder { get; }
    /// <summary>
    /// The file written for the settings path; tests read it or corrupt it directly.
    /// </summary>
    public string StorageFile => Path.Combine(DataFolder, "settings.json");
    public SingleThreadDispatcher Main { get; }
    public SingleThreadDispatcher UI { get; }

    /// <summary>
    /// The owned wrapper from Resolve is not disposed; only its Value is kept.
    /// </summary>
    public T Get<T>() where T : class => ((IContainer<T>)this).Resolve().Value;

    public async Task<T> OnUI<T>(Func<T> func)
    {
        T result = default;
        // func runs on the UI thread, and its result is handed back only after the queued work has
        // finished.
        await UI.ExecuteAsync(() => result = func());
        return result;
    }
}
