using System.Threading.Tasks;

namespace Mobile.ViewModels.Dialogs;

/// <summary>
/// The platform's dialogs, handed in by the host: shows one and gives the button the user chose.
/// </summary>
public interface IDialogPresenter
{
    Task<DialogButton> ShowAsync(string title, string message, string positiveButton, string negativeButton);
}
