using Core.Binding.Core;
using Mobile.ViewModels.Services.Navigation;

namespace Mobile.ViewModels.AgreementConfirm;

/// <summary>
/// The dialog that asks the user to acknowledge the updated EULA.
/// </summary>
public interface IEulaViewModel : INavigatableViewModel
{
    /// <summary>
    /// Opens the EULA in the browser.
    /// </summary>
    IMobileCommand MoreDetailsCommand { get; }

    IMobileCommand AcknowledgeAndContinueCommand { get; }
}
