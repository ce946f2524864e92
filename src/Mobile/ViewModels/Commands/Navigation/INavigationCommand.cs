using Core.Binding.Core;

namespace Mobile.ViewModels.Commands.Navigation;

/// <summary>
/// A command that opens or closes a screen.
/// </summary>
public interface INavigationCommand : IMobileCommand
{
}
