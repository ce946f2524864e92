/*
 * Each time the server becomes ready, the repository asks for the server time, stores its
 * difference from the local UTC clock and reports ready. ServerUtcNow adds that difference to the
 * current local time and is null until the first answer. Losing the server marks the repository
 * not ready but keeps the old offset, so ServerUtcNow stays non-null after the first answer.
 */
using System;
using Core.Container;
using Core.Protobuf.Server;
using Core.Tools.Threading;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.Connection;
using Mobile.Domain.Promises;
using Mobile.Domain.Time;

namespace Mobile.Infrastructure.Time
{
    /// <summary>
    /// Reads the trading server's clock each time it connects and keeps its offset from this one.
    /// Created on the main thread.
    /// </summary>
    [Export(InstanceKind.Single, typeof(ITimeService), typeof(IServerDateTimeRepository))]
    public sealed class ServerDateTimeRepository : ReadyStatusProviderBase, ITimeService, IServerDateTimeRepository, IDisposable
    {
        private readonly IServerCommunicator _serverCommunicator;
        private TimeSpan? _offset;

        public ServerDateTimeRepository(IServerCommunicator serverCommunicator)
            : base(ThreadKind.Main)
        {
            _serverCommunicator = serverCommunicator;
            _serverCommunicator.IsReadyChanged += OnServerIsReadyChanged;
            // Handles a communicator that is already ready at construction.
            OnServerIsReadyChanged();
        }

        public DateTime? ServerUtcNow => _offset.HasValue ? DateTime.UtcNow + _offset.Value : null;

        public void Dispose()
        {
            _serverCommunicator.IsReadyChanged -= OnServerIsReadyChanged;
        }

        private void OnServerIsReadyChanged()
        {
            if (!_serverCommunicator.IsReady)
            {
                IsReady = false;
                return;
            }

            _serverCommunicator.SendRequest(new ProtoServerTimeReq()).OnSuccess(result =>
            {
                var serverTime = DateTimeOffset.FromUnixTimeMilliseconds(((ProtoServerTimeRes)result.Response).Timestamp).UtcDateTime;
                // For example, server 12:00:05 against local 12:00:00 gives +5 s, so a later local
                // 12:10:00 reads as 12:10:05.
                _offset = serverTime - DateTime.UtcNow;
                IsReady = true;
            });
        }
    }
}
