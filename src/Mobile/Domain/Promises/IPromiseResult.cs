/*
 * Minimal contract for a promise's result: whether it succeeded.
 */
namespace Mobile.Domain.Promises;

public interface IPromiseResult
{
    bool Succeed { get; }
}
