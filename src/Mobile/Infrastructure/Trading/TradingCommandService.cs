/*
 * Sends a trading command's request through the server communicator and hands the result back to
 * the command. A refused request is logged by its type name. The completion returns to the
 * synchronization context that was current when the command was sent, so the command completes on
 * the caller's thread when that thread has a context.
 */
using System.Threading;
using Core.Container;
using Core.Tools.Application.Instrumentation.Log;
using Mobile.Domain.Connection;
using Mobile.Domain.Promises;
using Mobile.Domain.Trading;
using Mobile.Domain.Trading.Commands;

namespace Mobile.Infrastructure.Trading
{
    [Export(InstanceKind.Single, typeof(ITradingCommandService))]
    public sealed class TradingCommandService : ITradingCommandService
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(TradingCommandService));

        private readonly IServerCommunicator _serverCommunicator;

        public TradingCommandService(IServerCommunicator serverCommunicator)
        {
            _serverCommunicator = serverCommunicator;
        }

        public void ExecuteCommandWithNotification(ITradingCommand command)
        {
            // Captured on the calling thread. When it is null, Complete runs directly on whatever
            // thread delivers the promise callback.
            var context = SynchronizationContext.Current;
            _serverCommunicator.SendRequest(command.Request).OnCompleted(result =>
            {
                // A refused command is still completed, with the failed result, so the command
                // itself decides what to show.
                if (!result.Succeed)
                {
                    _logger.Info("{0} was refused", command.Request.GetType().Name);
                }

                if (context == null)
                {
                    command.Complete(result);
                }
                else
                {
                    context.Post(_ => command.Complete(result), null);
                }
            });
        }
    }
}
