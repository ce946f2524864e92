using Mobile.ViewModels.Commands.Navigation;

namespace Mobile.ViewModels.Base;

/// <summary>
/// A sheet that slides up over the screen and closes with CloseCommand.
/// </summary>
public interface IBottomSheetViewModel : IViewModel
{
    INavigationCommand CloseCommand { get; }
}
