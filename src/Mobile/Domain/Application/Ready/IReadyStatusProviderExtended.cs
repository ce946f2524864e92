using System;

namespace Mobile.Domain.Application.Ready;

public interface IReadyStatusProviderExtended : IReadyStatusProvider
{
    /// <summary>
    /// Raised each time IsReady turns true.
    /// </summary>
    event Action Ready;
}
