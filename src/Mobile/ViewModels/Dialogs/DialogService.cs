/*
 * Gates every dialog behind a shared completion source. ShowDialogAsync waits on that source
 * before asking the presenter to show anything. Postponements are counted under one lock: the
 * first creates a pending source, and the last completes it, releasing all waiting dialogs
 * together.
 */
using System;
using System.Threading.Tasks;
using Core.Container;

namespace Mobile.ViewModels.Dialogs;

/// <summary>
/// Shows dialogs through the platform, holding them back while a screen postpones dialogs.
/// </summary>
[Export(InstanceKind.Single, typeof(IDialogService), typeof(IDialogPostponeService))]
public sealed class DialogService : IDialogService, IDialogPostponeService
{
    private readonly IDialogPresenter _dialogPresenter;
    private readonly object _lock = new();
    private int _postponements;
    /// <summary>
    /// The source starts completed, so dialogs show at once until the first postponement.
    /// </summary>
    private TaskCompletionSource _released = CreateReleased();

    public DialogService(IDialogPresenter dialogPresenter)
    {
        _dialogPresenter = dialogPresenter;
    }

    public async Task<DialogResult> ShowDialogAsync(string title, string message, string positiveButton, string negativeButton)
    {
        Task released;

        lock (_lock)
        {
            // The current source is captured under the lock. A dialog therefore waits only for the
            // postponement that was open when the dialog was asked for, not for ones opened later.
            released = _released.Task;
        }

        await released;
        var button = await _dialogPresenter.ShowAsync(title, message, positiveButton, negativeButton);
        return new DialogResult(true, button);
    }

    public IDisposable PostponeDialogs()
    {
        lock (_lock)
        {
            if (_postponements++ == 0)
            {
                // RunContinuationsAsynchronously keeps waiting dialogs from resuming inside
                // Release while it still holds the lock.
                _released = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            }
        }

        return new Postponement(this);
    }

    private static TaskCompletionSource CreateReleased()
    {
        var released = new TaskCompletionSource();
        released.SetResult();
        return released;
    }

    private void Release()
    {
        lock (_lock)
        {
            if (--_postponements == 0)
            {
                _released.SetResult();
            }
        }
    }

    private sealed class Postponement(DialogService service) : IDisposable
    {
        private bool _isDisposed;

        public void Dispose()
        {
            // Repeated Dispose calls release only once, so one postponement cannot push the count
            // below zero.
            if (!_isDisposed)
            {
                _isDisposed = true;
                service.Release();
            }
        }
    }
}
