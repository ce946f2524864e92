using Mobile.ViewModels.Base.TabToolbarItems;

namespace Mobile.ViewModels.Apps.TradeApp.SymbolOverview;

/// <summary>
/// The symbol overview tab puts no items of its own in the toolbar in this version.
/// </summary>
[Export(InstanceKind.PerDependency, typeof(ISymbolOverviewTabViewModelToolbarItemsProvider))]
public sealed class SymbolOverviewTabViewModelToolbarItemsProvider : ISymbolOverviewTabViewModelToolbarItemsProvider
{
    public IReadOnlyCollection<IToolbarItemViewModel> TabToolbarItemViewModelCollection { get; } = Array.Empty<IToolbarItemViewModel>();

    public void Dispose()
    {
    }
}
