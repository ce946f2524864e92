/*
 * Helpers over IReadyStatusProvider: a negated IsReady and a task that completes on readiness.
 */
using System;
using System.Threading.Tasks;
using Core.Tools.Cancellation;
using Mobile.Domain.Application.Ready;

namespace Mobile.Domain.Extensions;

public static class ReadyStatusProviderExtensions
{
    public static bool IsNotReady(this IReadyStatusProvider provider)
    {
        return !provider.IsReady;
    }

    /// <summary>
    /// Completes when the provider is ready, at once if it already is; cancelled with the token.
    /// </summary>
    public static Task ReadyAsync(this IReadyStatusProvider provider, IPublicCancellationToken cancellationToken = null)
    {
        if (provider.IsReady)
        {
            return Task.CompletedTask;
        }

        var completion = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        var token = (cancellationToken ?? PublicCancellationToken.None).SystemThreadingToken;
        // If the token is already cancelled, this runs at once and cancels the task before the
        // handler is attached.
        var registration = token.Register(() => completion.TrySetCanceled(token));

        provider.IsReadyChanged += OnIsReadyChanged;
        // Checks again after subscribing, so a change that lands between the first check and the
        // subscription is not missed.
        OnIsReadyChanged();
        // Runs on completion and on cancellation alike. It removes the handler and the token
        // registration so that neither outlives the wait.
        completion.Task.ContinueWith(_ =>
        {
            provider.IsReadyChanged -= OnIsReadyChanged;
            registration.Dispose();
        }, TaskScheduler.Default);

        return completion.Task;

        void OnIsReadyChanged()
        {
            if (provider.IsReady)
            {
                completion.TrySetResult();
            }
        }
    }
}
