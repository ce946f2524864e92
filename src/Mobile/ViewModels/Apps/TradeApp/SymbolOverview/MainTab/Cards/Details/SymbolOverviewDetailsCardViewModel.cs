/*
 * A card type with no members of its own. It passes its symbol context to
 * SymbolOverviewCardViewModel, which holds it.
 */
using Mobile.Domain.Context;

namespace Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards.Details;

public interface ISymbolOverviewDetailsCardViewModel : ISymbolOverviewCardViewModel
{
}

public sealed class SymbolOverviewDetailsCardViewModel : SymbolOverviewCardViewModel, ISymbolOverviewDetailsCardViewModel
{
    public SymbolOverviewDetailsCardViewModel(ISymbolContext symbolContext)
        : base(symbolContext)
    {
    }
}
