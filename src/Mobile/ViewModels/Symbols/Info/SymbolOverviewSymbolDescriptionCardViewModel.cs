/*
 * Declares the symbol description card's interface and view model, which passes its symbol context
 * to the shared card base and adds nothing else.
 */
using Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards;
using Mobile.Domain.Context;

namespace Mobile.ViewModels.Symbols.Info;

public interface ISymbolOverviewSymbolDescriptionCardViewModel : ISymbolOverviewCardViewModel
{
}

public sealed class SymbolOverviewSymbolDescriptionCardViewModel : SymbolOverviewCardViewModel, ISymbolOverviewSymbolDescriptionCardViewModel
{
    public SymbolOverviewSymbolDescriptionCardViewModel(ISymbolContext symbolContext)
        : base(symbolContext)
    {
    }
}
