/*
 * Contract for storing trader accounts: one call reads back a list of accounts, and the other
 * writes any sequence of accounts.
 */
using System.Collections.Generic;
using Mobile.Domain.CId.Account;

namespace Mobile.Infrastructure.Account
{
    public interface ICidTraderAccountsPersistenceService
    {
        List<ICIdTraderAccount> ReadAccounts();
        void WriteAccounts(IEnumerable<ICIdTraderAccount> accounts);
    }
}
