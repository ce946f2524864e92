/*
 * Keeps promises that complete once quotes for a set of symbol ids are subscribed. Create gives
 * each promise its own cancellation token source, registers it under every requested id, and
 * completes it at once if all ids are already subscribed. RaiseSucceeded completes the pending
 * promises for given ids, while Cancel and Clear run the shared cleanup that cancels and disposes
 * the token source and unregisters the promise. Both dictionaries are unsynchronized, so every
 * entry point asserts the main thread.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Core.Container;
using Core.Tools.Cancellation;
using Core.Tools.Extensions;
using Core.Tools.Threading.Asserts;
using Core.Tools.Threading.Dispatcher;
using Mobile.Domain.Async;
using Mobile.Domain.Promises;

namespace Mobile.Domain.Symbols.Quotes
{
    [Export(InstanceKind.Single, typeof(ISpotQuoteSubscriptionPromiseManager))]
    public class SpotQuoteSubscriptionPromiseManager : ISpotQuoteSubscriptionPromiseManager
    {
        private readonly ICancellationTokenSourceFactory _cancellationTokenSourceFactory;
        private readonly IIsSymbolSubscribedProvider _isSymbolSubscribedProvider;
        private readonly IMainThreadDispatcher _mainThreadDispatcher;
        private readonly IPromiseFactory _promiseFactory;

        /// <summary>
        /// The cleanup removes a promise's entry here, so its source is cancelled and disposed at
        /// most once.
        /// </summary>
        private readonly Dictionary<Promise<PromiseResult>, CancellationTokenSource> _cancellationTokenSources = new Dictionary<Promise<PromiseResult>, CancellationTokenSource>();
        /// <summary>
        /// One promise can sit under several ids, and sets emptied by RaiseSucceeded stay in place.
        /// </summary>
        private readonly Dictionary<long, ICollection<Promise<PromiseResult>>> _subscribedEvents = new Dictionary<long, ICollection<Promise<PromiseResult>>>();

        public SpotQuoteSubscriptionPromiseManager(IPromiseFactory promiseFactory, IIsSymbolSubscribedProvider isSymbolSubscribedProvider, ICancellationTokenSourceFactory cancellationTokenSourceFactory, IMainThreadDispatcher mainThreadDispatcher)
        {
            _promiseFactory = promiseFactory;
            _isSymbolSubscribedProvider = isSymbolSubscribedProvider;
            _cancellationTokenSourceFactory = cancellationTokenSourceFactory;
            _mainThreadDispatcher = mainThreadDispatcher;
        }

        public void Clear()
        {
            ThreadAssert.IsMain();
            Cancel(_subscribedEvents.Keys);
            _subscribedEvents.Clear();
        }

        public void RaiseSucceeded(IEnumerable<long> symbolIds)
        {
            ThreadAssert.IsMain();

            foreach (var symbolId in symbolIds.ToArray())
            {
                if (_subscribedEvents.TryGetValue(symbolId, out var symbolEvents))
                {
                    // The snapshot keeps the loop valid if completion handlers change this set.
                    foreach (var symbolEvent in symbolEvents.ToArray())
                    {
                        if (!symbolEvent.IsCompleted)
                        {
                            symbolEvent.RaiseCompleted(PromiseResult.Success);
                        }
                    }

                    // Only this id's set is emptied. A promise made for ids 1 and 2 stays under id
                    // 2 after RaiseSucceeded([1]) until its dispatched cleanup removes it.
                    symbolEvents.Clear();
                }
            }
        }

        public void Cancel(IEnumerable<long> symbolIds)
        {
            ThreadAssert.IsMain();

            foreach (var symbolId in symbolIds.ToArray())
            {
                if (_subscribedEvents.TryGetValue(symbolId, out var symbolEvents))
                {
                    foreach (var symbolEvent in symbolEvents.ToArray())
                    {
                        // Cleanup cancels and disposes the token source and unregisters the
                        // promise, but does not raise completion here.
                        CleanupCompletedPromise(symbolEvent);
                    }
                }
            }
        }

        public IPromise<PromiseResult> Create(IEnumerable<long> symbolIds)
        {
            ThreadAssert.IsMain();

            var cancellationTokenSource = _cancellationTokenSourceFactory.Create();
            var promise = _promiseFactory.Create<PromiseResult>(cancellationTokenSource.Token);

            promise.OnCompleted(_ =>
            {
                // Cleanup is queued on the main thread, so it also runs when completion happens
                // elsewhere.
                _mainThreadDispatcher.ExecuteAsync(() => CleanupCompletedPromise(promise));
            });

            _cancellationTokenSources.Add(promise, cancellationTokenSource);

            var allSymbolIdsAreAlreadySubscribed = true;

            foreach (var symbolId in symbolIds)
            {
                // The check short-circuits, so after one unsubscribed id IsSubscribed is skipped,
                // but later ids are still registered. With no ids the flag stays true and the
                // promise completes at once.
                allSymbolIdsAreAlreadySubscribed = allSymbolIdsAreAlreadySubscribed && _isSymbolSubscribedProvider.IsSubscribed(symbolId);

                if (_subscribedEvents.TryGetValue(symbolId, out var symbolEvents))
                {
                    symbolEvents.Add(promise);
                }
                else
                {
                    // A HashSet means duplicate ids in the input register the promise only once.
                    _subscribedEvents.Add(symbolId, new HashSet<Promise<PromiseResult>>() { promise });
                }
            }

            if (allSymbolIdsAreAlreadySubscribed)
            {
                // Completing here fires the handler above, which later removes the registrations
                // just added.
                promise.RaiseCompleted(PromiseResult.Success);
            }

            return promise;
        }

        private void CleanupCompletedPromise(Promise<PromiseResult> promise)
        {
            ThreadAssert.IsMain();

            if (_cancellationTokenSources.TryGetValue(promise, out var cancellationTokenSource))
            {
                cancellationTokenSource.CancelAndDispose();
                _cancellationTokenSources.Remove(promise);
            }

            // The promise does not record its ids, so every set is scanned.
            foreach (var subscribedEvent in _subscribedEvents.Values)
            {
                subscribedEvent.Remove(promise);
            }
        }
    }
}
