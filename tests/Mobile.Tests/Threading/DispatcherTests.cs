/*
 * Checks the single-thread dispatcher. Work queued before Start runs by priority, and equal
 * priorities run in queue order. A cancelled token drops queued work and faults its task as
 * cancelled. ThreadAssert called off its expected thread logs to standard error and carries on
 * rather than throwing.
 */
using Core.Tools.Cancellation;
using Core.Tools.Threading;
using Core.Tools.Threading.Asserts;
using Core.Tools.Threading.Dispatcher;
using Xunit;

namespace Mobile.Tests.Threading;

public class DispatcherTests
{
    [Fact]
    public async Task HigherPriorityRunsFirstAndEqualPrioritiesInQueueOrder()
    {
        using var dispatcher = new SingleThreadDispatcher(ThreadKind.Main);
        var order = new List<string>();

        // All four are queued before Start, so they compete at once: High runs first, the two
        // Normal items keep their order, and Render comes last, below Normal.
        var tasks = new[]
        {
            dispatcher.ExecuteAsync(() => order.Add("normal 1")),
            dispatcher.ExecuteAsync(() => order.Add("render"), priority: DispatcherPriority.Render),
            dispatcher.ExecuteAsync(() => order.Add("high"), priority: DispatcherPriority.High),
            dispatcher.ExecuteAsync(() => order.Add("normal 2"))
        };
        dispatcher.Start();
        await Task.WhenAll(tasks);

        Assert.Equal(new[] { "high", "normal 1", "normal 2", "render" }, order);
    }

    [Fact]
    public async Task CancelledTokenDropsTheQueuedAction()
    {
        using var dispatcher = new SingleThreadDispatcher(ThreadKind.Main);
        var token = new PrivateCancellationTokenFactory().Create();
        var ran = false;

        var task = dispatcher.ExecuteAsync(() => ran = true, "dropped", DispatcherPriority.Normal, token.PublicToken);
        // Cancelling before Start drops the action while it is still queued. The task ends
        // cancelled and the flag stays false.
        token.Cancel();
        dispatcher.Start();

        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => task);
        Assert.False(ran);
    }

    [Fact]
    public async Task ThreadAssertLogsOffThreadAndGoesOn()
    {
        using var dispatcher = new SingleThreadDispatcher(ThreadKind.Main);
        dispatcher.Start();
        var originalError = Console.Error;
        var log = new StringWriter();
        // Standard error is swapped for a writer to capture the log, and restored in finally so
        // later tests keep the real stream.
        Console.SetError(log);
        try
        {
            await dispatcher.ExecuteAsync(ThreadAssert.IsMain);
            Assert.DoesNotContain("Expected the Main thread", log.ToString());

            // Called from the test thread, the assert writes an error line and returns.
            ThreadAssert.IsMain();
            Assert.Contains("ERROR [ThreadAssert] DevError: Expected the Main thread", log.ToString());
        }
        finally
        {
            Console.SetError(originalError);
        }
    }
}
