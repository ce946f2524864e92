using System.Threading.Tasks;

namespace Mobile.ViewModels.Dialogs;

public interface IDialogService
{
    /// <summary>
    /// Shows a dialog with two buttons once no screen postpones dialogs, and gives the button used.
    /// </summary>
    Task<DialogResult> ShowDialogAsync(string title, string message, string positiveButton, string negativeButton);
}
