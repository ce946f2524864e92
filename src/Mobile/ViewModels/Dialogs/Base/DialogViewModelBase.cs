using Mobile.ViewModels.Base;
using Mobile.ViewModels.Services.Analytic;
using Mobile.ViewModels.Services.Navigation;

namespace Mobile.ViewModels.Dialogs.Base;

/// <summary>
/// A dialog screen of the app, opened and closed through the navigation service.
/// </summary>
public abstract class DialogViewModelBase : ViewModel, INavigatableViewModel, ITitleProvider, IAnalyticIdProvider
{
    public abstract string Title { get; }

    public abstract string AnalyticScreenId { get; }
}
