namespace Mobile.ViewModels.Base.TabToolbarItems;

/// <summary>
/// The toolbar items of a symbol overview tab, owned by the tab.
/// </summary>
public interface ISymbolOverviewTabViewModelToolbarItemsProvider : IDisposable
{
    IReadOnlyCollection<IToolbarItemViewModel> TabToolbarItemViewModelCollection { get; }
}
