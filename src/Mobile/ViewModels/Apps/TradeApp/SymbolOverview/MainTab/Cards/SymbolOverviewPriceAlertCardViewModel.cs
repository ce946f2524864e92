/*
 * A card type with no members of its own. It passes its symbol context to
 * SymbolOverviewCardViewModel, which holds it.
 */
using Mobile.Domain.Context;

namespace Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards;

public interface ISymbolOverviewPriceAlertCardViewModel : ISymbolOverviewCardViewModel
{
}

public sealed class SymbolOverviewPriceAlertCardViewModel : SymbolOverviewCardViewModel, ISymbolOverviewPriceAlertCardViewModel
{
    public SymbolOverviewPriceAlertCardViewModel(ISymbolContext symbolContext)
        : base(symbolContext)
    {
    }
}
