/*
 * Wraps an asynchronous delegate in a relay command that blocks re-entry. CanExecute is false
 * while a run is in progress, and listeners are told when that starts and when it ends.
 */
using System;
using System.Threading.Tasks;

namespace Mobile.ViewModels.Commands;

/// <summary>
/// Runs an asynchronous action; it can not execute again until that action is done.
/// </summary>
public class AsyncMobileRelayCommand : MobileRelayCommand
{
    private readonly Func<Task> _execute;
    private bool _isRunning;

    public AsyncMobileRelayCommand(Func<Task> execute)
        : base(null, null, true)
    {
        _execute = execute;
    }

    public override bool CanExecute(object parameter)
    {
        return !_isRunning && base.CanExecute(parameter);
    }

    public override async void Execute(object parameter)
    {
        if (!CanExecute(parameter))
        {
            return;
        }

        // The flag is set before the first await, so a second Execute arriving while the task runs
        // is turned away.
        _isRunning = true;
        RaiseCanExecuteChanged();

        try
        {
            await _execute();
        }
        finally
        {
            // The flag is cleared in finally, so a failing delegate does not leave the command
            // disabled.
            _isRunning = false;
            RaiseCanExecuteChanged();
        }
    }
}
