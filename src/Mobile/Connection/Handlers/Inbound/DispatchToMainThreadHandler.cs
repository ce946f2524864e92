/*
 * Moves inbound pipeline messages onto the main thread in batches. Messages from any thread are
 * queued under a lock. Only the first message after a drain schedules InvokeCallbacks on the
 * dispatcher, and later ones join the pending batch. InvokeCallbacks drains the queue, which
 * reopens scheduling, then forwards each message to the next handler in arrival order.
 */
using System;
using System.Collections.Generic;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Threading.Dispatcher;
using Mobile.Connection.Connection.Channel;
using Mobile.Connection.Connection.Pipelines;

namespace Mobile.Connection.Handlers.Inbound
{
    public class DispatchToMainThreadHandler : IInboundHandler
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(DispatchToMainThreadHandler));

        private readonly IMainThreadDispatcher _mainThreadDispatcher;
        private readonly List<DispatcherHandlerContext> _responses = new List<DispatcherHandlerContext>();
        /// <summary>
        /// True while a run of InvokeCallbacks is scheduled and has not yet drained the queue; it
        /// is read and written only under the _responses lock.
        /// </summary>
        private bool _wasScheduled;

        public DispatchToMainThreadHandler(IMainThreadDispatcher mainThreadDispatcher)
        {
            _mainThreadDispatcher = mainThreadDispatcher;
        }

        public void HandleInboundStream(IInboundHandlerContext context, IInboundPipelineMessage message)
        {
            lock (_responses)
            {
                _responses.Add(new DispatcherHandlerContext(context, message));
                if (_wasScheduled)
                {
                    return;
                }

                _wasScheduled = true;
            }

            // Scheduling happens outside the lock so the dispatcher call does not hold the queue.
            // Only the thread that set _wasScheduled gets here, so each batch is scheduled once.
            _mainThreadDispatcher.ExecuteAsync(InvokeCallbacks, nameof(DispatchToMainThreadHandler) + "." +
                                                                nameof(InvokeCallbacks));
        }

        private IList<DispatcherHandlerContext> DequeueResponses()
        {
            DispatcherHandlerContext[] responsesCopy;
            lock (_responses)
            {
                responsesCopy = _responses.ToArray();
                _responses.Clear();
                // The flag is cleared together with the queue, so a message added after this point
                // schedules a new run rather than waiting unscheduled.
                _wasScheduled = false;
            }

            return responsesCopy;
        }

        private void InvokeCallbacks()
        {
            try
            {
                IList<DispatcherHandlerContext> responsesCopy = DequeueResponses();
                if (responsesCopy.Count == 0)
                {
                    return;
                }

                foreach (DispatcherHandlerContext dispatcherHandlerContext in responsesCopy)
                {
                    dispatcherHandlerContext.PipelineHandlerContext.SendInboundStream(dispatcherHandlerContext.PipelineMessage);
                }
            }
            catch (Exception e)
            {
                _logger.Info(e);
                _logger.DevError("Network pipeline");
                // Rethrowing ends this batch, so messages after the failing one in the same batch
                // are not forwarded.
                throw;
            }
        }

        private struct DispatcherHandlerContext
        {
            public DispatcherHandlerContext(IPipelineHandlerContext pipelineHandlerContext,
                                            IInboundPipelineMessage pipelineMessage)
            {
                PipelineHandlerContext = pipelineHandlerContext;
                PipelineMessage = pipelineMessage;
            }

            public IPipelineHandlerContext PipelineHandlerContext { get; }
            public IInboundPipelineMessage PipelineMessage { get; }
        }
    }
}
