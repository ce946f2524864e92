using Mobile.Domain.Context;

namespace Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab.Cards;

/// <summary>
/// A card of the symbol overview's main tab, about the tab's symbol.
/// </summary>
public interface ISymbolOverviewCardViewModel : IViewModel
{
    ISymbolContext SymbolContext { get; }
}

public abstract class SymbolOverviewCardViewModel : ViewModel, ISymbolOverviewCardViewModel
{
    protected SymbolOverviewCardViewModel(ISymbolContext symbolContext)
    {
        SymbolContext = symbolContext;
    }

    public ISymbolContext SymbolContext { get; }
}
