/*
 * Contract for queueing an action to run on the UI thread; it has the same shape as the
 * main-thread contract.
 */
using System;
using System.Threading.Tasks;
using Core.Tools.Cancellation;

namespace Core.Tools.Threading.Dispatcher;

public interface IUIThreadDispatcher
{
    Task ExecuteAsync(Action action, string name = null, DispatcherPriority priority = DispatcherPriority.Normal,
        IPublicCancellationToken cancellationToken = null);
}
