using System;
using Core.Binding.Core;

namespace Mobile.ViewModels.Commands;

/// <summary>
/// Runs the action when executed while it can execute; a disposed command does nothing.
/// </summary>
public class MobileRelayCommand : IMobileCommand
{
    private readonly Action _execute;
    private readonly Func<bool> _canExecute;
    private bool _isDisposed;

    /// <param name="canExecute">Null when the command can always execute.</param>
    public MobileRelayCommand(Action execute, Func<bool> canExecute, bool isVisible)
    {
        _execute = execute;
        _canExecute = canExecute;
        IsVisible = isVisible;
    }

    public bool IsVisible { get; }

    public event EventHandler CanExecuteChanged;

    public virtual bool CanExecute(object parameter)
    {
        return !_isDisposed && (_canExecute == null || _canExecute());
    }

    public virtual void Execute(object parameter)
    {
        if (CanExecute(parameter))
        {
            _execute();
        }
    }

    public void RaiseCanExecuteChanged()
    {
        CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public void Dispose()
    {
        _isDisposed = true;
        CanExecuteChanged = null;
    }
}
