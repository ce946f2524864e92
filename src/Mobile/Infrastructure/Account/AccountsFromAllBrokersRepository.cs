/*
 * Keeps the signed-in user's linked trader accounts as the account server reports them. Each login
 * sends a list request on the main thread, pushed list-changed events replace the list directly,
 * and sign-out empties it. Every update goes through SetAccounts, which builds CIdTraderAccount
 * objects, sets the ready flag and then raises AccountsChanged. Dispose detaches the push callback
 * and the login and sign-out handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Container;
using Core.Protobuf.Social;
using Core.Tools.Cancellation;
using Core.Tools.Threading;
using Core.Tools.Threading.Dispatcher;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.CId.Account;
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Connection;
using Mobile.Domain.Connection.Tasks;
using Mobile.Domain.Repositories.Account;

namespace Mobile.Infrastructure.Account
{
    /// <summary>
    /// Reads the signed-in user's accounts from the account server at each sign-in and follows the
    /// lists it pushes. Created on the main thread.
    /// </summary>
    [Export(InstanceKind.Single, typeof(IAccountsFromAllBrokersRepository))]
    public sealed class AccountsFromAllBrokersRepository : ReadyStatusProviderBase, IAccountsFromAllBrokersRepository, IDisposable
    {
        private readonly ICIdCommunicator _cIdCommunicator;
        private readonly ICIdMainConnectionStatusProvider _cIdMainConnectionStatusProvider;
        private readonly IMainThreadDispatcher _mainThreadDispatcher;
        private readonly IDisposable _changesSubscription;

        public AccountsFromAllBrokersRepository(ICIdCommunicator cIdCommunicator,
            ICIdMainConnectionStatusProvider cIdMainConnectionStatusProvider, IMainThreadDispatcher mainThreadDispatcher)
            : base(ThreadKind.Main)
        {
            _cIdCommunicator = cIdCommunicator;
            _cIdMainConnectionStatusProvider = cIdMainConnectionStatusProvider;
            _mainThreadDispatcher = mainThreadDispatcher;
            // The push callback runs on the synchronization context current at construction. It
            // calls SetAccounts with isReady left at true, so a push that arrives before the login
            // response also marks the repository ready.
            _changesSubscription = cIdCommunicator.RegisterCallback<ProtoSLTraderAccountListChangedEvent>((changed, _) => SetAccounts(changed.Accounts));
            _cIdMainConnectionStatusProvider.LoggedIn += OnLoggedIn;
            _cIdMainConnectionStatusProvider.SignedOut += OnSignedOut;
        }

        /// <summary>
        /// Starts as an empty array, never null. Each update assigns a new array, so a list a
        /// reader already holds does not change underneath it.
        /// </summary>
        public IReadOnlyList<ICIdTraderAccount> AllLinkedAccounts { get; private set; } = Array.Empty<ICIdTraderAccount>();

        public event Action AccountsChanged;

        public void Dispose()
        {
            _changesSubscription.Dispose();
            _cIdMainConnectionStatusProvider.LoggedIn -= OnLoggedIn;
            _cIdMainConnectionStatusProvider.SignedOut -= OnSignedOut;
        }

        private void OnLoggedIn(CIdLoggedInEventArgs args)
        {
            // The request is sent from the main thread, so SetAccounts and IsReady change there,
            // which matches the main-thread ready provider this class is built on.
            _mainThreadDispatcher.ExecuteAsync(async () =>
            {
                var result = await _cIdCommunicator.SendRequestAsTask<ProtoSLTraderAccountListRes>(new ProtoSLTraderAccountListReq(),
                    PublicCancellationToken.None);

                // On failure the previous list and ready state are left as they are, and nothing
                // retries until the next login.
                if (result.Succeed)
                {
                    SetAccounts(result.Response.Accounts);
                }
            }, nameof(AccountsFromAllBrokersRepository));
        }

        private void OnSignedOut()
        {
            _mainThreadDispatcher.ExecuteAsync(() =>
            {
                // IsReady is cleared and SetAccounts is passed false, so AccountsChanged listeners
                // see an empty list on a repository that is not ready.
                IsReady = false;
                SetAccounts(new List<ProtoSLTraderAccount>(), false);
            }, nameof(AccountsFromAllBrokersRepository));
        }

        private void SetAccounts(List<ProtoSLTraderAccount> accounts, bool isReady = true)
        {
            // AccessRights is cast directly to AccountAccessRights, so the proto and domain values
            // must share their numbers.
            AllLinkedAccounts = accounts.Select(account => new CIdTraderAccount(account.TraderLogin, account.PlantId,
                account.Environment, account.BrokerName, account.ParentAccountId, account.Token,
                (AccountAccessRights)account.AccessRights, account.BrokerSuspended)).ToArray();
            // Ready is set before AccountsChanged fires, so a handler that reads IsReady, as
            // CurrentTraderAccountProvider does, sees the new state.
            IsReady = isReady;
            AccountsChanged?.Invoke();
        }
    }
}
