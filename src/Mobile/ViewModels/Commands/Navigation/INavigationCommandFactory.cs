/*
 * Declares how a navigation action becomes a navigation command.
 */
using System;

namespace Mobile.ViewModels.Commands.Navigation;

public interface INavigationCommandFactory
{
    INavigationCommand Create(Action navigate);
}
