using Mobile.Domain.Application.Ready;
using Mobile.Domain.Promises;
using Mobile.Domain.Symbols.Promises;

namespace Mobile.Domain.Symbols;

/// <summary>
/// The trading server's symbols; ready once they are listed. Used on the main thread.
/// </summary>
public interface ISymbolRepository : IReadyStatusProviderExtended
{
    /// <summary>
    /// The enabled symbol of that name with its quotes; fails for an unknown or disabled one.
    /// </summary>
    IPromise<GetSymbolModelPromiseResult> GetSymbolModelByName(string name);
}
