/*
 * Plain success flag; Success is one shared instance whose Succeed is true.
 */
namespace Mobile.Domain.Promises;

public class PromiseResult : IPromiseResult
{
    public static readonly PromiseResult Success = new(true);

    public PromiseResult(bool succeed)
    {
        Succeed = succeed;
    }

    public bool Succeed { get; }
}
