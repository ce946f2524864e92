using System;
using System.Collections.Generic;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.CId.Account;

namespace Mobile.Domain.Repositories.Account;

/// <summary>
/// The signed-in user's accounts at every broker; ready once they are known. Used on the main
/// thread.
/// </summary>
public interface IAccountsFromAllBrokersRepository : IReadyStatusProvider
{
    IReadOnlyList<ICIdTraderAccount> AllLinkedAccounts { get; }

    /// <summary>
    /// Raised when the account server reports a new list.
    /// </summary>
    event Action AccountsChanged;
}
