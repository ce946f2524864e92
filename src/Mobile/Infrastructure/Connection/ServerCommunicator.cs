/*
 * Connects to the trading server, using the trading endpoint from the settings, and times each
 * connect attempt for the performance trackers.
 */
using System;
using System.Threading.Tasks;
using Core.Container;
using Core.Tools.Application.Instrumentation.Performance.Trackers;
using Core.Tools.Threading.Dispatcher;
using Mobile.Connection.Connection;
using Mobile.Domain.Application.Configuration;
using Mobile.Domain.Connection;

namespace Mobile.Infrastructure.Connection
{
    [Export(InstanceKind.Single, typeof(IServerCommunicator), typeof(ServerCommunicator))]
    public sealed class ServerCommunicator : CommunicatorBase, IServerCommunicator
    {
        private readonly IServerConnectionTimeMeasurementTracker _connectionTimeMeasurementTracker;
        private readonly IServerAuthTimeMeasurementTracker _authTimeMeasurementTracker;

        public ServerCommunicator(Func<ConnectionEndPoint, ServerConnection> connectionFactory, ApplicationSettings settings,
            IMainThreadDispatcher mainThreadDispatcher, IServerConnectionTimeMeasurementTracker connectionTimeMeasurementTracker,
            IServerAuthTimeMeasurementTracker authTimeMeasurementTracker)
            : base(connectionFactory, settings.TradingEndPoint, mainThreadDispatcher)
        {
            _connectionTimeMeasurementTracker = connectionTimeMeasurementTracker;
            _authTimeMeasurementTracker = authTimeMeasurementTracker;
        }

        public override async Task ConnectAsync()
        {
            // Both trackers are reset on every connect, so the auth measurement also starts over
            // and each attempt is measured on its own.
            _connectionTimeMeasurementTracker.Reset();
            _authTimeMeasurementTracker.Reset();
            _connectionTimeMeasurementTracker.MarkConnectionStarted();
            await base.ConnectAsync();
            // Marked only when the base connect returns without throwing. A failed connect leaves
            // the tracker started but never marked connected.
            _connectionTimeMeasurementTracker.MarkConnected();
        }
    }
}
