/*
 * Tests two chart trading flows. In the first, releasing a dragged pending-order price line must
 * send exactly one amend at 1.0795 that carries every other field of the order, and the line's
 * change must be raised on the UI thread. In the second, the protection-addition detector must
 * track an analytics event only for the first successful command that adds protection. The first
 * test runs against the started app and run.Server; the second only resolves the detector and
 * completes promises by hand.
 */
using Core.Tools.Threading;
using Core.Tools.Threading.Asserts;
using Mobile.Domain.Analytic.Events;
using Mobile.Domain.Extensions;
using Mobile.Domain.Promises;
using Mobile.Domain.Protection;
using Mobile.Domain.Trading;
using Mobile.Domain.Trading.Orders;
using Mobile.Domain.Trading.Positions;
using Mobile.ViewModels.Chart.Context;
using Mobile.ViewModels.Chart.Services;
using Mobile.ViewModels.Chart.Trades.PendingOrders;
using Mobile.ViewModels.Chart.Trades.Positions.Protection;
using Xunit;

namespace Mobile.Tests.Trading;

public class TradingTests
{
    [Fact]
    public async Task DraggedPendingOrderSendsOneAmendWithEveryOtherField()
    {
        // The token picks the seeded account whose single pending order is dragged.
        using var run = new AppRun("token-alice");
        await run.App.Start();
        var orders = run.Get<IOrderRepository>();
        await orders.ReadyAsync().WaitAsync(TimeSpan.FromSeconds(10));
        var order = orders.Orders.Single();
        // The line is built only after the order's symbol has an ask price.
        await run.WaitUntil(() => order.Symbol.Ask != null);
        var panel = new PanelContext("price", run.Get<IChartContext>(), null, new PriceFormattingService());
        var line = await run.OnUI(() => run.Get<Func<IOrder, IPanelContext, PendingOrderEntryPriceViewModel>>()(order, panel));

        var priceThreads = new List<ThreadKind?>();
        await run.OnUI(() =>
        {
            line.Price = 1.07950001;
            // The handler is added after the price is set, so only changes raised by TouchUp are
            // recorded; exactly one is expected, on the UI thread.
            line.PropertyChanged += (_, _) => priceThreads.Add(ThreadAssert.CurrentThreadKind);
            line.TouchUp();
        });
        await run.WaitUntil(() => order.EntryPrice == 1.0795m && line.Price == 1.0795);
        Assert.Equal(ThreadKind.UserInterface, Assert.Single(priceThreads));

        var amend = run.Server.AmendRequests.Single();
        // One tuple checks the amend: order 7001 at the rounded price 1.0795, with the order's
        // volume, expiration, relative stop loss and take profit, trigger methods, trailing and
        // guaranteed flags and slippage.
        Assert.Equal((7001L, 1.0795, 0, 100000d, 1893456000000L, 20d, 1, true, false, 40d, 3d),
            (amend.OrderId, amend.Price, amend.StopTriggerMethod, amend.Volume, amend.ExpirationTimestamp.Value, amend.RelativeStopLoss.Value,
                amend.StopLossTriggerMethod, amend.TrailingStopLoss, amend.GuaranteedStopLoss, amend.RelativeTakeProfit.Value, amend.SlippageInPips.Value));

        await run.OnUI(() =>
        {
            // A price equal to 1.0795 at four decimals, followed by a drag to 1.09, is expected to
            // send no further amend and to leave the line at 1.0795.
            line.Price = 1.0795000001;
            line.TouchUp();
            line.Price = 1.09;
            line.TouchUp();
        });
        // A fixed wait is used here because the check is that nothing more is sent.
        await Task.Delay(200);
        Assert.Single(run.Server.AmendRequests);
        Assert.Equal(1.0795, line.Price);
    }

    [Fact]
    public void FirstProtectionOfASuccessfulCommandIsTracked()
    {
        using var run = new AppRun();
        var detector = run.Get<IProtectionAdditionDetector>();
        var position = new Position(TradeSide.Sell);

        var added = new Promise<PromiseResult>();
        // Stop loss and take profit are both set before the command completes, and the tracked
        // event is expected to carry the chart source, the sell side and two true flags.
        detector.ObservePromise(added, new PositionProtection(ProtectionType.StopLoss, position), 1.2);
        position.StopLoss = 1.2;
        position.TakeProfit = 1.0;
        added.RaiseCompleted(PromiseResult.Success);
        Assert.Equal(new ProtectionAddedEvent("chart", TradeSide.Sell, true, true), run.Analytics.Tracked.Single());

        // A take-profit edit on the already protected position, a clear with a null value and a
        // failed command are each expected to track nothing more.
        var edited = new Promise<PromiseResult>();
        detector.ObservePromise(edited, new PositionProtection(ProtectionType.TakeProfit, position), 0.9);
        var cleared = new Promise<PromiseResult>();
        detector.ObservePromise(cleared, new PositionProtection(ProtectionType.StopLoss, new Position(TradeSide.Buy)), null);
        var failed = new Promise<PromiseResult>();
        detector.ObservePromise(failed, new PositionProtection(ProtectionType.TakeProfit, new Position(TradeSide.Buy)), 1.5);
        foreach (var command in new[] { edited, cleared })
        {
            command.RaiseCompleted(PromiseResult.Success);
        }

        failed.RaiseCompleted(new PromiseResult(false));
        Assert.Single(run.Analytics.Tracked);
    }
}
