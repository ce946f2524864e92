/*
 * Connects to the account server, using the shared communicator logic aimed at the account-server
 * endpoint from the application settings.
 */
using System;
using System.Threading.Tasks;
using Core.Container;
using Core.Tools.Cancellation;
using Core.Tools.Threading.Dispatcher;
using Mobile.Connection.Connection;
using Mobile.Domain.Application.Configuration;
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Extensions;

namespace Mobile.Infrastructure.Connection
{
    [Export(InstanceKind.Single, typeof(ICIdCommunicator), typeof(CIdCommunicator))]
    public sealed class CIdCommunicator : CommunicatorBase, ICIdCommunicator
    {
        public CIdCommunicator(Func<ConnectionEndPoint, ServerConnection> connectionFactory, ApplicationSettings settings,
            IMainThreadDispatcher mainThreadDispatcher)
            : base(connectionFactory, settings.CIdEndPoint, mainThreadDispatcher)
        {
        }

        public Task ReadyAsync(IPublicCancellationToken cancellationToken)
        {
            // Awaits this communicator's ready flag, which CommunicatorBase sets after a
            // successful connect and clears when the connection closes.
            return ReadyStatusProviderExtensions.ReadyAsync(this, cancellationToken);
        }
    }
}
