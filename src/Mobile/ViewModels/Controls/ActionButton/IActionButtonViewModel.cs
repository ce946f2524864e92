namespace Mobile.ViewModels.Controls.ActionButton;

/// <summary>
/// The floating button of a screen's main action.
/// </summary>
public interface IActionButtonViewModel : IViewModel
{
}
