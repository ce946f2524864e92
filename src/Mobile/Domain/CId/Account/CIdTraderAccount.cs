/*
 * Immutable trader account data. Being a record, it has value equality, so two accounts with equal
 * fields compare equal.
 */
namespace Mobile.Domain.CId.Account;

public sealed record CIdTraderAccount(long TraderLogin, string PlantId, string Environment, string BrokerName,
    long? ParentAccountId, string Token, AccountAccessRights AccessRights, bool IsBrokerSuspended) : ICIdTraderAccount;
