using Mobile.Domain.Application.Ready;

namespace Mobile.Domain.Account;

/// <summary>
/// The current account's session on the trading server; ready once the account is authorized
/// and its data read.
/// </summary>
public interface ITradingAccountInfoRepository : IReadyStatusProvider
{
}
