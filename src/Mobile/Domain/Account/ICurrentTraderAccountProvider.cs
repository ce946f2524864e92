using System;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.CId.Account;

namespace Mobile.Domain.Account;

/// <summary>
/// The account the app trades on; used on the main thread.
/// </summary>
public interface ICurrentTraderAccountProvider : IReadyStatusProvider
{
    /// <summary>
    /// Null while the user has no account.
    /// </summary>
    ICIdTraderAccount CurrentTraderAccount { get; }

    event Action CurrentTraderAccountChanged;
}
