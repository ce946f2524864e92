using Mobile.Domain.Trading.Commands;

namespace Mobile.Domain.Trading;

public interface ITradingCommandService
{
    /// <summary>
    /// Sends the command to the trading server; the answer completes the command, and a refusal is
    /// logged.
    /// </summary>
    void ExecuteCommandWithNotification(ITradingCommand command);
}
