/*
 * A card type with no members of its own. It passes its symbol context to the base card view
 * model.
 */
using Mobile.Domain.Context;

namespace Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards;

public interface ISymbolOverviewNewsCardViewModel : ISymbolOverviewCardViewModel
{
}

public sealed class SymbolOverviewNewsCardViewModel : SymbolOverviewCardViewModel, ISymbolOverviewNewsCardViewModel
{
    public SymbolOverviewNewsCardViewModel(ISymbolContext symbolContext)
        : base(symbolContext)
    {
    }
}
