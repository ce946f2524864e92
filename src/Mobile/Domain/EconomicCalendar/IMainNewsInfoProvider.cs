using System.Threading.Tasks;
using Core.Tools.Cancellation;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.Symbols;

namespace Mobile.Domain.EconomicCalendar;

public interface IMainNewsInfoProvider : IReadyStatusProvider
{
    /// <summary>
    /// The symbol's most volatile news closest to the server's time; null when there is none.
    /// </summary>
    Task<IEconomicEventInfo> GetAsync(ISymbol symbolModel, IPublicCancellationToken cancellationToken);
}
