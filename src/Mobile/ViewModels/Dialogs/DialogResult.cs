namespace Mobile.ViewModels.Dialogs;

/// <summary>
/// How a dialog ended: with a button, or not shown at all.
/// </summary>
public sealed record DialogResult(bool Succeeded, DialogButton Button)
{
    public bool SucceededWith(DialogButton button)
    {
        return Succeeded && Button == button;
    }
}
