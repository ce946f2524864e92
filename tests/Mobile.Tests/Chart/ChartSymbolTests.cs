/*
 * Fetches EURUSD through the symbol provider factory and checks its first quote and digits. It
 * then checks that a pushed spot event reaches the UI-thread copy on the UI thread, and that
 * disposing the provider stops UI-thread updates.
 */
using Core.Protobuf.Server;
using Core.Tools.Threading;
using Core.Tools.Threading.Asserts;
using Mobile.Domain.Symbols.Quotes;
using Mobile.ViewModels.Chart.Symbol;
using Stubs;
using Xunit;

namespace Mobile.Tests.Chart;

public class ChartSymbolTests
{
    [Fact]
    public async Task SymbolIsFetchedByNameAndQuotesReachTheUIThread()
    {
        using var run = new AppRun();
        await run.App.Start();
        var provider = await run.OnUI(() => run.Get<Func<string, IChartSymbolProvider>>()("EURUSD"));
        var wrapper = provider.SymbolWrapper;
        await run.WaitUntil(() => wrapper.UIThreadSymbol?.Bid != null);
        Assert.Equal((5, new Quote(1.08512m)), (wrapper.UIThreadSymbol.DigitsInfo.Digits, wrapper.UIThreadSymbol.Bid.Value));
        Assert.Equal("EURUSD", wrapper.MainThreadSymbol.Name);

        var quotesThread = new TaskCompletionSource<ThreadKind?>();
        wrapper.QuotesChangedInUIThread += () => quotesThread.TrySetResult(ThreadAssert.CurrentThreadKind);
        // The test's asserts show that symbol 1 is the EURUSD fetched above.
        run.Server.Push(ServerKind.Trading, new ProtoSpotEvent { SymbolId = 1, Bid = 1.1 });

        Assert.Equal(ThreadKind.UserInterface, await quotesThread.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        await run.WaitUntil(() => wrapper.UIThreadSymbol.Bid == new Quote(1.1m));
        // The event carries only a bid, so the ask keeps its earlier value.
        Assert.Equal(new Quote(1.08521m), wrapper.UIThreadSymbol.Ask);

        ((IDisposable)provider).Dispose();
        run.Server.Push(ServerKind.Trading, new ProtoSpotEvent { SymbolId = 1, Bid = 1.2 });
        // The main-thread copy still follows quotes after disposal.
        await run.WaitUntil(() => wrapper.MainThreadSymbol.Bid == new Quote(1.2m));
        // Empty calls through both dispatchers let any queued forwarding run. This way the assert
        // cannot pass only because an update is still in flight.
        await run.OnMain(() => { });
        await run.OnUI(() => { });
        Assert.Equal(new Quote(1.1m), wrapper.UIThreadSymbol.Bid);
    }
}
