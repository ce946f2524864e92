using Mobile.Domain.Application.Ready;

namespace Mobile.Domain.Connection;

/// <summary>
/// The connection to the trading server; ready while it is up.
/// </summary>
public interface IServerCommunicator : IReadyStatusProvider
{
}
