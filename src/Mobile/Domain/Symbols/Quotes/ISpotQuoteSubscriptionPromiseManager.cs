using System.Collections.Generic;
using Mobile.Domain.Promises;

namespace Mobile.Domain.Symbols.Quotes
{
    /// <summary>
    /// Promises that complete once the spot quotes of their symbols are subscribed; used on the
    /// main thread.
    /// </summary>
    public interface ISpotQuoteSubscriptionPromiseManager
    {
        IPromise<PromiseResult> Create(IEnumerable<long> symbolIds);
        void RaiseSucceeded(IEnumerable<long> symbolIds);
        void Cancel(IEnumerable<long> symbolIds);
        void Clear();
    }
}
