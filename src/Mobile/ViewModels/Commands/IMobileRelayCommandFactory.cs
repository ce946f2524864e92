using System;
using Core.Binding.Core;

namespace Mobile.ViewModels.Commands;

public interface IMobileRelayCommandFactory
{
    /// <param name="canExecute">Null when the command can always execute.</param>
    IMobileCommand Create(Action execute, Func<bool> canExecute = null, bool isVisible = true);
}
