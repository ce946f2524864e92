/*
 * Chooses the account to trade on from the linked-accounts repository and re-evaluates it on every
 * AccountsChanged. The current login is kept while it is still listed; otherwise the first account
 * is taken, or null when the list is empty. The ready flag mirrors the repository's, so this
 * provider becomes ready only through that event.
 */
using System;
using System.Linq;
using Core.Container;
using Core.Tools.Threading;
using Mobile.Domain.Account;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.CId.Account;
using Mobile.Domain.Repositories.Account;

namespace Mobile.Infrastructure.Account
{
    /// <summary>
    /// Trades on the first linked account, and keeps it while it stays linked.
    /// </summary>
    [Export(InstanceKind.Single, typeof(ICurrentTraderAccountProvider))]
    public sealed class CurrentTraderAccountProvider : ReadyStatusProviderBase, ICurrentTraderAccountProvider, IDisposable
    {
        private readonly IAccountsFromAllBrokersRepository _accountsFromAllBrokersRepository;

        public CurrentTraderAccountProvider(IAccountsFromAllBrokersRepository accountsFromAllBrokersRepository)
            : base(ThreadKind.Main)
        {
            _accountsFromAllBrokersRepository = accountsFromAllBrokersRepository;
            _accountsFromAllBrokersRepository.AccountsChanged += OnAccountsChanged;
        }

        public ICIdTraderAccount CurrentTraderAccount { get; private set; }

        public event Action CurrentTraderAccountChanged;

        public void Dispose()
        {
            _accountsFromAllBrokersRepository.AccountsChanged -= OnAccountsChanged;
        }

        private void OnAccountsChanged()
        {
            var accounts = _accountsFromAllBrokersRepository.AllLinkedAccounts;
            // Accounts are matched by TraderLogin. For example, with current login 7 and a new
            // list [5, 7], login 7 stays; with [5, 9], login 5 is taken. While there is no current
            // account, the null login matches nothing and the first entry wins.
            var current = accounts.FirstOrDefault(account => account.TraderLogin == CurrentTraderAccount?.TraderLogin)
                          ?? accounts.FirstOrDefault();

            // Listeners are notified only when Equals says the chosen account differs. The
            // repository builds new instances on every update, so whether a re-sent, unchanged
            // account counts as a change depends on CIdTraderAccount's equality.
            if (!Equals(current, CurrentTraderAccount))
            {
                CurrentTraderAccount = current;
                CurrentTraderAccountChanged?.Invoke();
            }

            // IsReady is copied after the change event, so CurrentTraderAccountChanged subscribers
            // may still read the previous ready value.
            IsReady = _accountsFromAllBrokersRepository.IsReady;
        }
    }
}
