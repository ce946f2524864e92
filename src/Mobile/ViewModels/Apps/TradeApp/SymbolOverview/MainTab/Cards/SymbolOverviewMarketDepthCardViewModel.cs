/*
 * A card type with no members of its own. It passes its symbol context to
 * SymbolOverviewCardViewModel, which holds it.
 */
using Mobile.Domain.Context;

namespace Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards;

public interface ISymbolOverviewMarketDepthCardViewModel : ISymbolOverviewCardViewModel
{
}

public sealed class SymbolOverviewMarketDepthCardViewModel : SymbolOverviewCardViewModel, ISymbolOverviewMarketDepthCardViewModel
{
    public SymbolOverviewMarketDepthCardViewModel(ISymbolContext symbolContext)
        : base(symbolContext)
    {
    }
}
