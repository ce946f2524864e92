namespace Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab;

/// <summary>
/// The main tab of a symbol's overview: the cards about the symbol.
/// </summary>
public interface ISymbolOverviewMainTabViewModelBase : IViewModel
{
    Task Initialization { get; }

    void OnActivated();

    void OnDeactivated();
}
