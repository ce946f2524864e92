/*
 * A trade statistics card with no members of its own, plus a single factory. The main tab view
 * model receives the factory interface. Each Create call returns a new card bound to the given
 * symbol context, and no card is shared between calls.
 */
using Mobile.Domain.Context;

namespace Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards;

public interface ISymbolOverviewTradeStatisticsCardViewModel : ISymbolOverviewCardViewModel
{
}

public sealed class SymbolOverviewTradeStatisticsCardViewModel : SymbolOverviewCardViewModel, ISymbolOverviewTradeStatisticsCardViewModel
{
    public SymbolOverviewTradeStatisticsCardViewModel(ISymbolContext symbolContext)
        : base(symbolContext)
    {
    }
}

public interface ISymbolOverviewTradeStatisticsCardViewModelFactory
{
    ISymbolOverviewTradeStatisticsCardViewModel Create(ISymbolContext symbolContext);
}

[Export(InstanceKind.Single, typeof(ISymbolOverviewTradeStatisticsCardViewModelFactory))]
public sealed class SymbolOverviewTradeStatisticsCardViewModelFactory : ISymbolOverviewTradeStatisticsCardViewModelFactory
{
    public ISymbolOverviewTradeStatisticsCardViewModel Create(ISymbolContext symbolContext)
    {
        return new SymbolOverviewTradeStatisticsCardViewModel(symbolContext);
    }
}
