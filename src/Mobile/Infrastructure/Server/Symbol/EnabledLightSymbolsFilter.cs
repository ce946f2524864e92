/*
 * Repository filter that keeps only enabled light symbols, reading each item's IsEnabled flag
 * directly with no other state.
 */
namespace Mobile.Infrastructure.Server.Symbol
{
    using System;
    using Mobile.Domain.Repositories.Collections.Filtering;
    using Mobile.Domain.Symbols;

    public class EnabledLightSymbolsFilter : IRepositoryItemsFilter<ILightSymbol>
    {
        public bool MatchesTheFilter(ILightSymbol item) => item.IsEnabled;

        public event Action? Changed;
    }
}
