/*
 * A base for bottom sheets. It builds a close command that asks the navigation service to dispose
 * and close this sheet, and it requires each subclass to supply a title and an analytics screen
 * id.
 */
using Mobile.ViewModels.Commands.Navigation;
using Mobile.ViewModels.Services.Analytic;
using Mobile.ViewModels.Services.Navigation;

namespace Mobile.ViewModels.Base;

public abstract class BottomSheetViewModelBase : ViewModel, IBottomSheetViewModel, INavigatableViewModel, ITitleProvider, IAnalyticIdProvider
{
    protected BottomSheetViewModelBase(INavigationService navigationService, INavigationCommandFactory navigationCommandFactory)
    {
        CloseCommand = navigationCommandFactory.Create(() => navigationService.TryDisposeAndClose(this));
    }

    public INavigationCommand CloseCommand { get; }

    public abstract string Title { get; }

    public abstract string AnalyticScreenId { get; }

    /// <summary>
    /// The close command is disposed before the base view model. Subclasses that override Dispose
    /// must call this to release the command.
    /// </summary>
    public override void Dispose()
    {
        CloseCommand.Dispose();
        base.Dispose();
    }
}
