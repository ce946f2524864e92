using Mobile.ViewModels.Base.TabToolbarItems;
using Mobile.ViewModels.Services.Analytic;

namespace Mobile.ViewModels.Base.Tabs;

/// <summary>
/// One tab of a tabbed screen, with its toolbar items.
/// </summary>
public abstract class TabViewModel : ViewModel, ITitleProvider, IAnalyticIdProvider
{
    public abstract string Title { get; }

    public abstract string AnalyticScreenId { get; }

    public abstract IReadOnlyCollection<IToolbarItemViewModel> TabToolbarItemViewModelCollection { get; }
}
