/*
 * Adds the Android EULA view model to the container.
 */
using Mobile.Droid.ViewModels.AgreementConfirm;
using Mobile.ViewModels.AgreementConfirm;
using StrongInject;

namespace Mobile.Droid
{
    /// <summary>
    /// Registered under both IEulaViewModel and its own type; SingleInstance makes both resolve to
    /// one object.
    /// </summary>
    [Register(typeof(DroidEulaViewModel), Scope.SingleInstance, typeof(IEulaViewModel), typeof(DroidEulaViewModel))]
    public sealed class GeneratedAssemblyModule
    {
    }
}
