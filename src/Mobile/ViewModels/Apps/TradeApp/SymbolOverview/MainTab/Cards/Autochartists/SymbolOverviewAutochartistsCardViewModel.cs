/*
 * A symbol overview card with no members of its own. The symbol context and all card behaviour
 * come from SymbolOverviewCardViewModel.
 */
using Mobile.Domain.Context;

namespace Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards.Autochartists;

public interface ISymbolOverviewAutochartistsCardViewModel : ISymbolOverviewCardViewModel
{
}

public sealed class SymbolOverviewAutochartistsCardViewModel : SymbolOverviewCardViewModel, ISymbolOverviewAutochartistsCardViewModel
{
    public SymbolOverviewAutochartistsCardViewModel(ISymbolContext symbolContext)
        : base(symbolContext)
    {
    }
}
