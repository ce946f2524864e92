using System;
using System.Windows.Input;

namespace Core.Binding.Core;

/// <summary>
/// A command a view binds to: it runs only while it can execute, and not at all once disposed.
/// </summary>
public interface IMobileCommand : ICommand, IDisposable
{
    /// <summary>
    /// Whether the view shows the command's control.
    /// </summary>
    bool IsVisible { get; }

    void RaiseCanExecuteChanged();
}
