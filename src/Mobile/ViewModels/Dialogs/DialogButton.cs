/*
 * Names the two buttons a dialog can offer: positive and negative.
 */
namespace Mobile.ViewModels.Dialogs;

public enum DialogButton
{
    Positive,
    Negative
}
