/*
 * Tests the connection pipelines with a live request and a pushed event through the communicator.
 * It also feeds the inbound frame and message decoders bytes split across reads, and checks the
 * handler that logs received messages. The decoder and log tests build an InboundPipeline by hand
 * from an ordered handler array plus an outbound callback. They then feed it with
 * SendInboundStream.
 */
using System.Buffers.Binary;
using Core.Protobuf.Common;
using Core.Protobuf.Social;
using Core.Tools.Application.Configuration;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Threading;
using Core.Tools.Threading.Asserts;
using Mobile.Connection.Connection.Channel;
using Mobile.Connection.Connection.Channel.Messages;
using Mobile.Connection.Connection.Pipelines;
using Mobile.Connection.Connection.Protocol;
using Mobile.Connection.Connection.Services;
using Mobile.Connection.Handlers.Inbound;
using Mobile.Connection.Log;
using Mobile.Domain.Application.Configuration;
using Mobile.Domain.Connection.Promises;
using Mobile.Domain.Promises;
using Mobile.Infrastructure.Connection;
using Stubs;
using Xunit;

namespace Mobile.Tests.Connection;

public class PipelineTests
{
    [Fact]
    public async Task AnswersAndEventsReachTypedSubscribersOnTheMainThread()
    {
        using var server = new StandInServer();
        var communicator = new TestContainer(server: server).Get<CIdCommunicator>();
        await communicator.ConnectAsync();

        var answer = new TaskCompletionSource<(PromiseResultWithResponse, ThreadKind?)>();
        communicator.SendRequest(new ProtoSLProfileReq()).OnCompleted(result => answer.SetResult((result, ThreadAssert.CurrentThreadKind)));
        var (result, answerThread) = await answer.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.False(result.Succeed);
        Assert.Equal("INVALID_REQUEST", ((ProtoErrorRes)result.Response).ErrorCode);
        Assert.Equal(ThreadKind.Main, answerThread);

        var pushed = new TaskCompletionSource<(string, ThreadKind?)>();
        // Pushed events arrive with a null command id, which tells them apart from answers.
        communicator.RegisterCallback<ProtoHeartbeatEvent>((_, cmdId) => pushed.TrySetResult((cmdId, ThreadAssert.CurrentThreadKind)));
        server.Push(ServerKind.CId, new ProtoHeartbeatEvent());
        Assert.Equal((null, ThreadKind.Main), await pushed.Task.WaitAsync(TimeSpan.FromSeconds(10)));
    }

    [Fact]
    public void FramesSplitAcrossReadsAreDecodedAndEachBufferReleased()
    {
        // Two frames back to back: a response tagged with command id 1 and an event with none.
        var frames = ProtoFrames.Encode(new ProtoSLProfileRes { UserId = 7 }, "1")
            .Concat(ProtoFrames.Encode(new ProtoHeartbeatEvent(), null)).ToArray();
        var received = new List<IInboundPipelineMessage>();
        var outbound = new List<IOutboundPipelineMessage>();
        // Handlers run in array order: bytes are framed, frames are decoded to messages, and the
        // collector records them without passing them on.
        var pipeline = new InboundPipeline(new IInboundHandler[] { new FrameDecoder(), new MessageDecoder(), new Collector(received) },
            message =>
            {
                // Each outbound message is disposed after being recorded.
                outbound.Add(message);
                ((IDisposable)message).Dispose();
            });
        // Cuts the bytes at 3 and 20, so no read holds a whole frame on its own. The decoder must
        // carry partial data across reads.
        var buffers = new[] { frames[..3], frames[3..20], frames[20..] }.Select(part =>
        {
            // Each slice is copied into a pooled buffer, with Count set to its length.
            var buffer = BufferPool.Rent(part.Length);
            part.CopyTo(buffer.Array, 0);
            buffer.Count = part.Length;
            return buffer;
        }).ToArray();

        foreach (var buffer in buffers)
        {
            pipeline.SendInboundStream(new ReceivedBytesMessage(buffer));
        }

        var messages = received.Cast<ReceivedResponseOrEventPipelineMessage>().ToArray();
        Assert.Equal(7, ((ProtoSLProfileRes)messages[0].ResponseOrEvent).UserId);
        Assert.Equal("1", messages[0].CmdId);
        Assert.IsType<ProtoHeartbeatEvent>(messages[1].ResponseOrEvent);
        // One ReceivedBytesHandledMessage goes out per incoming buffer, three in all. Each
        // buffer's array is null afterwards, meaning it was given back.
        Assert.Equal(3, outbound.OfType<ReceivedBytesHandledMessage>().Count());
        Assert.All(buffers, buffer => Assert.Null(buffer.Array));
    }

    [Fact]
    public void TraceTypesAreLoggedInFullOnlyTheFirstTimeWithTestToolsOn()
    {
        // Registering the heartbeat type marks it for a full log line only on its first receipt.
        // The registration lives in a static collection, so it stays for the rest of the run.
        ProtoLogLevelHelper.LogFirstReceiving.Add(typeof(ProtoHeartbeatEvent));
        var handler = new ReceivedMessageLogHandler(new LoggerFactory(), new ProtoObjectLogger(), new TestToolsOn());
        var pipeline = new InboundPipeline(new IInboundHandler[] { handler }, _ => { });
        var originalError = Console.Error;
        var log = new StringWriter();
        // The logger writes to standard error, so that stream is redirected into a StringWriter
        // and restored in finally even if sending throws.
        Console.SetError(log);

        try
        {
            pipeline.SendInboundStream(new ReceivedResponseOrEventPipelineMessage(null, new ProtoHeartbeatEvent()));
            pipeline.SendInboundStream(new ReceivedResponseOrEventPipelineMessage(null, new ProtoHeartbeatEvent()));
            pipeline.SendInboundStream(new ReceivedResponseOrEventPipelineMessage("5", new ProtoSLProfileRes { UserId = 9 }));
        }
        finally
        {
            Console.SetError(originalError);
        }

        // Only lines from ReceivedMessageLogHandler are counted. The first heartbeat logs at INFO
        // as first-time, the second at TRACE, and the response at INFO with its command id.
        var lines = log.ToString().Split('\n').Where(line => line.Contains("[ReceivedMessageLogHandler]")).ToArray();
        Assert.Single(lines, line => line.Contains("INFO") && line.Contains("Received First Time #: ProtoHeartbeatEvent"));
        Assert.Single(lines, line => line.Contains("TRACE") && line.Contains("Received#: ProtoHeartbeatEvent"));
        Assert.Single(lines, line => line.Contains("INFO") && line.Contains("Received#5: ProtoSLProfileRes { UserId = 9"));
    }

    private sealed class Collector(List<IInboundPipelineMessage> received) : IInboundHandler
    {
        public void HandleInboundStream(IInboundHandlerContext context, IInboundPipelineMessage message) => received.Add(message);
    }

    /// <summary>
    /// Build configuration with test tools shown, the condition under which the test expects full
    /// logging.
    /// </summary>
    private sealed class TestToolsOn : IBuildConfiguration
    {
        public bool ShowTestTools => true;
        public bool ShowWebviewPlugins => false;
        public string EulaLink => null;
    }
}
