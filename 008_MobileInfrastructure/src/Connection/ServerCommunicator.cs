using System;
using Core.Container;
using Core.Tools.Threading.Dispatcher;
using Mobile.Connection.Connection;
using Mobile.Domain.Application.Configuration;
using Mobile.Domain.Connection;

namespace Mobile.Infrastructure.Connection
{
    [Export(InstanceKind.Single, typeof(IServerCommunicator), typeof(ServerCommunicator))]
    public sealed class ServerCommunicator : CommunicatorBase, IServerCommunicator
    {
        public ServerCommunicator(Func<ConnectionEndPoint, ServerConnection> connectionFactory, ApplicationSettings settings,
            IMainThreadDispatcher mainThreadDispatcher)
            : base(connectionFactory, settings.TradingEndPoint, mainThreadDispatcher)
        {
        }
    }
}
