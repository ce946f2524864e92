// Stand-in for the phone platform's dialogs: it records each dialog shown and answers with the
// button the host or test chose.
using System.Collections.Concurrent;
using Mobile.ViewModels.Dialogs;

namespace Stubs;

public sealed class ScriptedDialogPresenter : IDialogPresenter
{
    public DialogButton Answer { get; set; } = DialogButton.Positive;

    public ConcurrentQueue<string> ShownTitles { get; } = new();

    public Task<DialogButton> ShowAsync(string title, string message, string positiveButton, string negativeButton)
    {
        ShownTitles.Enqueue(title);
        return Task.FromResult(Answer);
    }
}
