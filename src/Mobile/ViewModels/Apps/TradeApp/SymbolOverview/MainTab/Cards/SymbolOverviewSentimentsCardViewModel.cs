/*
 * A card type with no members of its own. It passes its symbol context to
 * SymbolOverviewCardViewModel, which holds it.
 */
using Mobile.Domain.Context;

namespace Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards;

public interface ISymbolOverviewSentimentsCardViewModel : ISymbolOverviewCardViewModel
{
}

public sealed class SymbolOverviewSentimentsCardViewModel : SymbolOverviewCardViewModel, ISymbolOverviewSentimentsCardViewModel
{
    public SymbolOverviewSentimentsCardViewModel(ISymbolContext symbolContext)
        : base(symbolContext)
    {
    }
}
