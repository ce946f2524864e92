using System.Threading;

namespace Core.Tools.Cancellation;

/// <summary>
/// The side of a cancellation that can be watched but not cancelled.
/// </summary>
public interface IPublicCancellationToken
{
    bool IsCanceled { get; }
    CancellationToken SystemThreadingToken { get; }
}
