/*
 * Tests that spot-quote subscription promises complete once their symbol ids are subscribed. It
 * also tests that the scheduled market-depth refresh service polls added symbols in turn, drops
 * removed ones and stops when its depth service stops being ready. Each test starts an AppRun,
 * waits up to ten seconds for the symbol repository, then makes domain calls inside run.OnMain so
 * they run on the main thread. Outcomes are read from promise state, from a recording stub, or
 * from the market-depth request ids logged by run.Server.
 */
using Core.Tools.Threading.Dispatcher;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.Extensions;
using Mobile.Domain.Promises;
using Mobile.Domain.Symbols;
using Mobile.Domain.Symbols.MarketDepth;
using Mobile.Domain.Symbols.MarketDepth.Cached;
using Mobile.Domain.Symbols.Quotes;
using Core.Tools.Threading;
using Core.Tools.Timers.PowerConsumingTimer;
using Xunit;

namespace Mobile.Tests.Trading;

public class SymbolSubscriptionTests
{
    [Fact]
    public async Task SpotPromisesCompleteOnceTheirSymbolsAreSubscribed()
    {
        using var run = new AppRun();
        await run.App.Start();
        var symbols = run.Get<ISymbolRepository>();
        await symbols.ReadyAsync().WaitAsync(TimeSpan.FromSeconds(10));
        var manager = run.Get<ISpotQuoteSubscriptionPromiseManager>();
        IPromise<PromiseResult> pending = null, cancelled = null, cleared = null, twoIds = null;
        var twoIdsCompletions = 0;

        // All setup runs in one main-thread block, so the promises are created, id 1 cancelled and
        // ids 4 and 5 raised before the symbol lookups at its end.
        await run.OnMain(() =>
        {
            pending = manager.Create(new long[] { 2 });
            cancelled = manager.Create(new long[] { 1 });
            manager.Cancel(new long[] { 1 });
            cleared = manager.Create(new long[] { 3 });
            twoIds = manager.Create(new long[] { 4, 5 });
            twoIds.OnCompleted(_ => twoIdsCompletions++);
            manager.RaiseSucceeded(new long[] { 4, 5 });
            // These lookups are expected to subscribe ids 2 and 1; id 3 is never looked up, so its
            // promise can only end through Clear.
            symbols.GetSymbolModelByName("GBPUSD");
            symbols.GetSymbolModelByName("EURUSD");
        });
        await run.WaitUntil(() => pending.IsCompleted);

        Assert.True(pending.Result.Succeed);
        // A new promise for id 2, which is already subscribed, is expected to come back completed
        // at once.
        Assert.True((await OnMain(run, () => manager.Create(new long[] { 2 }))).IsCompleted);
        await run.OnMain(manager.Clear);
        // Several facts are checked together: cancelled id 1 stays incomplete though EURUSD was
        // looked up, Clear drops id 3 without completing it, and the promise for ids 4 and 5
        // completed exactly once.
        Assert.Equal((false, false, 1), (cancelled.IsCompleted, cleared.IsCompleted, twoIdsCompletions));
    }

    [Fact]
    public async Task AddedSymbolsAreRefreshedInTurn()
    {
        using var run = new AppRun();
        await run.App.Start();
        var symbols = run.Get<ISymbolRepository>();
        await symbols.ReadyAsync().WaitAsync(TimeSpan.FromSeconds(10));
        var depth = run.Get<IMarkedDepthScheduledRefreshService>();

        await run.OnMain(() =>
        {
            depth.AddSymbol(symbols.GetSymbolModelByName("EURUSD").Result.SymbolModel);
            depth.AddSymbol(symbols.GetSymbolModelByName("GBPUSD").Result.SymbolModel);
        });
        // The first two requests are skipped, and the next four must alternate EURUSD's id 1 and
        // GBPUSD's id 2.
        await run.WaitUntil(() => run.Server.MarketDepthRequests.Count >= 6);

        Assert.Equal(new long[] { 1, 2, 1, 2 }, run.Server.MarketDepthRequests.Skip(2).Take(4));
    }

    [Fact]
    public async Task SymbolRemovedBeforeItsFirstLoadIsNotRefreshed()
    {
        using var run = new AppRun();
        await run.App.Start();
        var symbols = run.Get<ISymbolRepository>();
        await symbols.ReadyAsync().WaitAsync(TimeSpan.FromSeconds(10));
        var depth = run.Get<IMarkedDepthScheduledRefreshService>();

        await run.OnMain(() =>
        {
            var gbpusd = symbols.GetSymbolModelByName("GBPUSD").Result.SymbolModel;
            depth.AddSymbol(gbpusd);
            depth.RemoveSymbol(gbpusd);
            depth.AddSymbol(symbols.GetSymbolModelByName("EURUSD").Result.SymbolModel);
        });
        await run.WaitUntil(() => run.Server.MarketDepthRequests.Count >= 5);

        // GBPUSD's id 2 is requested once, as added, and after its removal only EURUSD's id 1 is
        // refreshed.
        Assert.Equal(new long[] { 2, 1, 1, 1, 1 }, run.Server.MarketDepthRequests.Take(5));
    }

    [Fact]
    public async Task ReadinessChangeClearsTheLoop()
    {
        using var run = new AppRun();
        await run.App.Start();
        var symbol = await OnMain(run, () => run.Get<ISymbolRepository>());
        await symbol.ReadyAsync().WaitAsync(TimeSpan.FromSeconds(10));
        var depthService = await OnMain(run, () => new RecordingDepthService());
        // A real loop on the app's main-thread timer drives a service built by hand around a
        // recording stub; the factory always returns that same loop.
        var loop = new RefreshMarketDepthLoop(run.App.Get<IPowerConsumingMainThreadTimerFactory>());
        using var service = new MarkedDepthScheduledRefreshService(depthService, () => loop);

        await run.OnMain(() => service.AddSymbol(symbol.GetSymbolModelByName("EURUSD").Result.SymbolModel));
        // Two refreshes show the loop is running before readiness is dropped.
        await run.WaitUntil(() => depthService.Refreshes >= 2);
        await run.OnMain(() => depthService.SetReady(false));
        var refreshes = depthService.Refreshes;
        // The count is taken after the main-thread call returns, and the delay gives the loop time
        // to refresh again if it were still running.
        await Task.Delay(1200);

        Assert.Equal(refreshes, depthService.Refreshes);
    }

    /// <summary>
    /// Runs func on the main thread and hands back its value through the captured local, for
    /// objects that must be created or read there.
    /// </summary>
    private static async Task<T> OnMain<T>(AppRun run, Func<T> func)
    {
        T result = default;
        await run.OnMain(() => result = func());
        return result;
    }

    /// <summary>
    /// Depth-service stub that starts ready and counts refresh calls. It answers each call with a
    /// promise already completed with success, so the loop never waits on it. SetReady flips the
    /// readiness that the service under test watches.
    /// </summary>
    private sealed class RecordingDepthService : ReadyStatusProviderBase, IMarketDepthRefreshService
    {
        public RecordingDepthService() : base(ThreadKind.Main) => IsReady = true;

        public int Refreshes { get; private set; }

        public void SetReady(bool isReady) => IsReady = isReady;

        public IPromise<PromiseResult> RefreshMarketDepthFor(ISymbol symbol)
        {
            Refreshes++;
            var promise = new Promise<PromiseResult>();
            promise.RaiseCompleted(PromiseResult.Success);
            return promise;
        }
    }
}
