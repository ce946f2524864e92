using System;
using Mobile.Domain.Application.Ready;

namespace Mobile.Domain.Time;

/// <summary>
/// The trading server's clock; ready once it is known.
/// </summary>
public interface ITimeService : IReadyStatusProvider
{
    /// <summary>
    /// Null until the server's time is known.
    /// </summary>
    DateTime? ServerUtcNow { get; }
}
