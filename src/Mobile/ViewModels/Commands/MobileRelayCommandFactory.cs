/*
 * Creates relay commands from an action, an optional canExecute check and a visibility flag, all
 * passed through unchanged.
 */
using System;
using Core.Binding.Core;
using Core.Container;

namespace Mobile.ViewModels.Commands;

[Export(InstanceKind.Single, typeof(IMobileRelayCommandFactory))]
public sealed class MobileRelayCommandFactory : IMobileRelayCommandFactory
{
    public IMobileCommand Create(Action execute, Func<bool> canExecute = null, bool isVisible = true)
    {
        return new MobileRelayCommand(execute, canExecute, isVisible);
    }
}
