/*
 * Decides whether a broker is suspended by scanning the accounts repository's linked accounts at
 * the moment of the call.
 */
using System.Linq;
using Core.Container;
using Mobile.Domain.Broker;
using Mobile.Domain.Repositories.Account;

namespace Mobile.Infrastructure.Account
{
    /// <summary>
    /// A broker is suspended when the account server says so of the user's accounts there.
    /// </summary>
    [Export(InstanceKind.Single, typeof(IBrokerIsSuspendedProvider))]
    public sealed class BrokerIsSuspendedProvider : IBrokerIsSuspendedProvider
    {
        private readonly IAccountsFromAllBrokersRepository _accountsFromAllBrokersRepository;

        public BrokerIsSuspendedProvider(IAccountsFromAllBrokersRepository accountsFromAllBrokersRepository)
        {
            _accountsFromAllBrokersRepository = accountsFromAllBrokersRepository;
        }

        public bool IsSuspended(string brokerName)
        {
            // Returns true if any account whose broker name matches exactly (ordinal,
            // case-sensitive) carries the suspended flag. An unknown name, or the empty list
            // before sign-in, gives false.
            return _accountsFromAllBrokersRepository.AllLinkedAccounts
                .Any(account => account.BrokerName == brokerName && account.IsBrokerSuspended);
        }
    }
}
