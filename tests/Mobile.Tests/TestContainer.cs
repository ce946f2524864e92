using Core.Tools.Application.Instrumentation.Performance.Trackers;
using Core.Tools.Threading;
using Core.Tools.Threading.Dispatcher;
using Core.Tools.Timers.PowerConsumingTimer;
using Mobile.Domain.Repositories.Collections.Filtering;
using StrongInject;

namespace Mobile.Tests;

/// <summary>
/// The parts' modules joined as the app joins them, with the two app threads started.
/// </summary>
[RegisterModule(typeof(Core.GeneratedAssemblyModule))]
[RegisterModule(typeof(GeneratedAssemblyModule))]
[RegisterModule(typeof(Mobile.Domain.GeneratedAssemblyModule))]
public partial class TestContainer
    : IContainer<IServerConnectionTimeMeasurementTracker>,
      IContainer<IServerAuthTimeMeasurementTracker>,
      IContainer<IPowerConsumingMainThreadTimerFactory>,
      IContainer<IFilteredRepositoryItemsCollectionFactory>
{
    [Instance] private readonly IMainThreadDispatcher _mainThreadDispatcher;
    [Instance] private readonly IUIThreadDispatcher _uiThreadDispatcher;

    public TestContainer()
    {
        Main = new SingleThreadDispatcher(ThreadKind.Main);
        UI = new SingleThreadDispatcher(ThreadKind.UserInterface);
        Main.Start();
        UI.Start();
        _mainThreadDispatcher = Main;
        _uiThreadDispatcher = UI;
    }

    public SingleThreadDispatcher Main { get; }
    public SingleThreadDispatcher UI { get; }

    public T Get<T>() where T : class => ((IContainer<T>)this).Resolve().Value;

    public async Task<T> OnUI<T>(Func<T> func)
    {
        T result = default;
        await UI.ExecuteAsync(() => result = func());
        return result;
    }
}
