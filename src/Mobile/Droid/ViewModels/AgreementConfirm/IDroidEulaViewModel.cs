/*
 * Android contract for the EULA view model; it adds nothing to the shared interface.
 */
using Mobile.ViewModels.AgreementConfirm;

namespace Mobile.Droid.ViewModels.AgreementConfirm
{
    public interface IDroidEulaViewModel : IEulaViewModel
    {
    }
}
