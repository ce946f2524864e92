/*
 * Creates private cancellation tokens, each with its own public side.
 */
namespace Core.Tools.Cancellation;

public interface IPrivateCancellationTokenFactory
{
    IPrivateCancellationToken Create();
}
