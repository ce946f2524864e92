/*
 * Provides the shared machinery for one server connection, used by the trading and account
 * communicators. SendRequest tags each request with a fresh numeric CmdId and parks a promise
 * under it. OnReceived completes the matching promise; when the CmdId matches no pending request,
 * it passes the message to every callback registered for its exact runtime type. When the
 * connection closes, readiness drops and every parked promise fails with a connection error.
 * ConnectAsync must succeed before any request can.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core.Protobuf.Server.Common;
using Core.Tools.Threading;
using Core.Tools.Threading.Dispatcher;
using Mobile.Connection.Connection;
using Mobile.Connection.Connection.Channel.Messages;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.Connection.Promises;
using Mobile.Domain.Promises;

namespace Mobile.Infrastructure.Connection
{
    /// <summary>
    /// One server's connection: ready while it is up; pairs responses with their requests by CmdId
    /// on the main thread, and hands events to the callbacks of their type on the app thread each
    /// callback was registered on (the main thread for others).
    /// </summary>
    public abstract class CommunicatorBase : ReadyStatusProviderBase, IDisposable
    {
        private readonly ServerConnection _connection;
        private readonly IMainThreadDispatcher _mainThreadDispatcher;
        /// <summary>
        /// Holds the promises still awaiting an answer, keyed by the CmdId string sent with each
        /// request. It is locked on itself because SendRequest, OnReceived and OnClosed all touch
        /// it.
        /// </summary>
        private readonly Dictionary<string, Promise<PromiseResultWithResponse>> _pendingRequests = new();
        /// <summary>
        /// Holds the handlers for each exact message type. Lookup uses GetType(), so a registration
        /// for a base type or interface never matches.
        /// </summary>
        private readonly Dictionary<Type, List<Action<object, string>>> _callbacks = new();
        /// <summary>
        /// Incremented only under the _pendingRequests lock, so ids are unique within an instance.
        /// They start at 1 and are not reset on reconnect.
        /// </summary>
        private long _lastCmdId;

        protected CommunicatorBase(Func<ConnectionEndPoint, ServerConnection> connectionFactory, ConnectionEndPoint endPoint,
            IMainThreadDispatcher mainThreadDispatcher)
            : base(ThreadKind.Main)
        {
            _mainThreadDispatcher = mainThreadDispatcher;
            _connection = connectionFactory(endPoint);
            _connection.FinalInboundHandler.On<ReceivedResponseOrEventPipelineMessage>().Received += OnReceived;
            // Closed may fire on any thread, so the cleanup is moved to the main thread, where
            // IsReady changes.
            _connection.Closed += () => _mainThreadDispatcher.ExecuteAsync(OnClosed, GetType().Name + ".OnClosed");
        }

        public virtual async Task ConnectAsync()
        {
            await _connection.ConnectAsync();
            // IsReady is set only after the connection completes; if ConnectAsync throws, the
            // communicator stays not ready.
            await _mainThreadDispatcher.ExecuteAsync(() => IsReady = true, GetType().Name + ".Connected");
        }

        public IPromise<PromiseResultWithResponse> SendRequest(object request)
        {
            var promise = new Promise<PromiseResultWithResponse>();
            string cmdId;

            lock (_pendingRequests)
            {
                // A request on a closed connection fails at once with ServerConnectionError, and
                // the promise is already completed when it is returned.
                if (!_connection.IsConnected)
                {
                    promise.RaiseCompleted(new PromiseResultWithResponse(false, null, new ServerConnectionError()));
                    return promise;
                }

                // For example, the third request sent by this instance carries CmdId "3".
                cmdId = (++_lastCmdId).ToString();
                _pendingRequests.Add(cmdId, promise);
            }

            // The request is sent outside the lock, but its promise is registered first, so even a
            // very fast reply finds it.
            _connection.Send(request, cmdId);
            return promise;
        }

        public IDisposable RegisterCallback<T>(Action<T, string> callback)
        {
            // The context is captured at registration. With no context, the callback runs on
            // whichever thread delivers the message.
            var context = SynchronizationContext.Current;
            Action<object, string> handler = (message, cmdId) =>
            {
                // On the registering context the callback runs inline; otherwise it is posted.
                if (context == null || context == SynchronizationContext.Current)
                {
                    callback((T)message, cmdId);
                }
                else
                {
                    // Posting means the callback runs later on the registering thread, and
                    // OnReceived does not wait for it.
                    context.Post(_ => callback((T)message, cmdId), null);
                }
            };

            lock (_callbacks)
            {
                if (!_callbacks.TryGetValue(typeof(T), out var handlers))
                {
                    _callbacks.Add(typeof(T), handlers = new List<Action<object, string>>());
                }

                handlers.Add(handler);
            }

            return new Subscription(() =>
            {
                lock (_callbacks)
                {
                    // Removes only this handler. The type's list stays in the dictionary even when
                    // empty, and disposing twice does no harm.
                    _callbacks[typeof(T)].Remove(handler);
                }
            });
        }

        public void Dispose()
        {
            _connection.Dispose();
        }

        private void OnReceived(ReceivedResponseOrEventPipelineMessage message)
        {
            Promise<PromiseResultWithResponse> promise = null;

            lock (_pendingRequests)
            {
                // Messages without a CmdId, such as pushed events, skip the lookup and go to the
                // type callbacks.
                if (!string.IsNullOrEmpty(message.CmdId))
                {
                    _pendingRequests.Remove(message.CmdId, out promise);
                }
            }

            if (promise != null)
            {
                // Success unless the payload is a generic or trader-auth error response. Either
                // way the payload is passed on, and Error stays null because the server did
                // answer.
                promise.RaiseCompleted(new PromiseResultWithResponse(message.ResponseOrEvent is not (IErrorResponse or IProtoTraderAuthErrorResponse),
                    message.ResponseOrEvent, null));
                // A response that matched a request is not also given to the type callbacks.
                return;
            }

            Action<object, string>[] handlers;

            lock (_callbacks)
            {
                // The handlers are copied under the lock, so they can register or unsubscribe
                // while the loop below runs.
                handlers = _callbacks.TryGetValue(message.ResponseOrEvent.GetType(), out var list)
                    ? list.ToArray()
                    : Array.Empty<Action<object, string>>();
            }

            foreach (var handler in handlers)
            {
                handler(message.ResponseOrEvent, message.CmdId);
            }
        }

        private void OnClosed()
        {
            // Readiness drops before the pending promises fail, so their continuations already see
            // the communicator as not ready.
            IsReady = false;
            Promise<PromiseResultWithResponse>[] pending;

            lock (_pendingRequests)
            {
                // The pending promises are copied and cleared under the lock, then completed
                // outside it, so a continuation that sends a new request does not change the
                // dictionary while it is being walked.
                pending = new Promise<PromiseResultWithResponse>[_pendingRequests.Count];
                _pendingRequests.Values.CopyTo(pending, 0);
                _pendingRequests.Clear();
            }

            foreach (var promise in pending)
            {
                promise.RaiseCompleted(new PromiseResultWithResponse(false, null, new ServerConnectionError()));
            }
        }

        private sealed class Subscription(Action unsubscribe) : IDisposable
        {
            public void Dispose()
            {
                unsubscribe();
            }
        }
    }
}
