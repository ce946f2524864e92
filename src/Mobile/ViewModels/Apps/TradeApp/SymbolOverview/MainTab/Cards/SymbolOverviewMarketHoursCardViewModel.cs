/*
 * A market hours card with no members of its own, plus a single factory. The main tab view model
 * takes the factory interface, and each Create call builds a new card for the given symbol context
 * without caching.
 */
using Mobile.Domain.Context;

namespace Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards;

public interface ISymbolOverviewMarketHoursCardViewModel : ISymbolOverviewCardViewModel
{
}

public sealed class SymbolOverviewMarketHoursCardViewModel : SymbolOverviewCardViewModel, ISymbolOverviewMarketHoursCardViewModel
{
    public SymbolOverviewMarketHoursCardViewModel(ISymbolContext symbolContext)
        : base(symbolContext)
    {
    }
}

public interface ISymbolOverviewMarketHoursCardViewModelFactory
{
    ISymbolOverviewMarketHoursCardViewModel Create(ISymbolContext symbolContext);
}

[Export(InstanceKind.Single, typeof(ISymbolOverviewMarketHoursCardViewModelFactory))]
public sealed class SymbolOverviewMarketHoursCardViewModelFactory : ISymbolOverviewMarketHoursCardViewModelFactory
{
    public ISymbolOverviewMarketHoursCardViewModel Create(ISymbolContext symbolContext)
    {
        return new SymbolOverviewMarketHoursCardViewModel(symbolContext);
    }
}
