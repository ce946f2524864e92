using System;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.Connection.Promises;
using Mobile.Domain.Promises;

namespace Mobile.Domain.Connection;

/// <summary>
/// The connection to the trading server; ready while it is up.
/// </summary>
public interface IServerCommunicator : IReadyStatusProvider
{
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
