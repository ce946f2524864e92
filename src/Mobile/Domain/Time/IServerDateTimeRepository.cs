/*
 * Marker contract that adds nothing beyond the ready status of its base.
 */
using Mobile.Domain.Application.Ready;

namespace Mobile.Domain.Time;

public interface IServerDateTimeRepository : IReadyStatusProvider
{
}
