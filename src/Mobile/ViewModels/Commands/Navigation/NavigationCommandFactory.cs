/*
 * Wraps a navigation action in a visible relay command with no canExecute check, typed as
 * INavigationCommand.
 */
using System;
using Core.Container;

namespace Mobile.ViewModels.Commands.Navigation;

[Export(InstanceKind.Single, typeof(INavigationCommandFactory))]
public sealed class NavigationCommandFactory : INavigationCommandFactory
{
    public INavigationCommand Create(Action navigate)
    {
        return new NavigationCommand(navigate);
    }

    private sealed class NavigationCommand(Action navigate) : MobileRelayCommand(navigate, null, true), INavigationCommand;
}
