/*
 * Bridges the communicator's callback-style request to a Task, so a request can be awaited.
 */
using System.Threading.Tasks;
using Core.Tools.Cancellation;
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Connection.Promises;
using Mobile.Domain.Promises;

namespace Mobile.Domain.Connection.Tasks;

public static class CIdCommunicatorExtensions
{
    /// <summary>
    /// Sends the request and gives its result with the response of the expected type.
    /// </summary>
    public static Task<PromiseResultWithResponse<TResponse>> SendRequestAsTask<TResponse>(this ICIdCommunicator communicator,
        object request, IPublicCancellationToken cancellationToken) where TResponse : class
    {
        // RunContinuationsAsynchronously keeps awaiting code from running inline inside the
        // callback that completes the task.
        var completion = new TaskCompletionSource<PromiseResultWithResponse<TResponse>>(TaskCreationOptions.RunContinuationsAsynchronously);
        var token = cancellationToken.SystemThreadingToken;
        // Whichever of cancellation and completion comes first decides the task, and the other Try
        // call then does nothing. A token that is already cancelled runs this callback at once.
        token.Register(() => completion.TrySetCanceled(token));
        communicator.SendRequest(request)
            .WithCancellation(token)
            .OnCompleted(result => completion.TrySetResult(new PromiseResultWithResponse<TResponse>(result)));
        return completion.Task;
    }
}
