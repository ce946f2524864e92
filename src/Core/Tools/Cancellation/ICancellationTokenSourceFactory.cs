/*
 * Creates CancellationTokenSource objects on request.
 */
using System.Threading;

namespace Core.Tools.Cancellation;

public interface ICancellationTokenSourceFactory
{
    CancellationTokenSource Create();
}
