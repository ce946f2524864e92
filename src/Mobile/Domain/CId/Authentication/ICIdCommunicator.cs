using System;
using System.Threading.Tasks;
using Core.Tools.Cancellation;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.Connection.Promises;
using Mobile.Domain.Promises;

namespace Mobile.Domain.CId.Authentication;

/// <summary>
/// The connection to the account and social server; ready while it is up.
/// </summary>
public interface ICIdCommunicator : IReadyStatusProvider
{
    /// <summary>
    /// Completes once the connection is up; cancelled with the token.
    /// </summary>
    Task ReadyAsync(IPublicCancellationToken cancellationToken);

    /// <summary>
    /// Completes on the main thread with the server's answer; it does not succeed when the answer
    /// is an error response or the connection is lost first.
    /// </summary>
    IPromise<PromiseResultWithResponse> SendRequest(object request);

    /// <summary>
    /// Calls the callback with each event of that type and its message id, on the app thread it
    /// was registered on, until the returned object is disposed.
    /// </summary>
    IDisposable RegisterCallback<T>(Action<T, string> callback);
}
