/*
 * View model for an Android dialog that asks the user to accept the updated EULA. From
 * construction until Dispose it holds back other dialogs. One command opens the agreement link,
 * localized for the current language, in the system browser. The other command asks the agreement
 * repository to confirm the agreement, then reads the pending list again, and closes the dialog
 * through navigation only if the EULA has left that list.
 */
using Core.Container;
using Core.Tools.Cancellation;
using Mobile.Domain.AgreementConfirmation;
using Mobile.Domain.Application.Configuration;
using Mobile.Domain.Extensions;
using Mobile.Domain.Localization;
using Mobile.LocalizedStrings;
using Mobile.ViewModels.AgreementConfirm;
using Mobile.ViewModels.Commands;
using Mobile.ViewModels.Dialogs;
using Mobile.ViewModels.Dialogs.Base;
using Mobile.ViewModels.Services.Browser;
using Mobile.ViewModels.Services.Navigation;
using Core.Tools.Extensions;

namespace Mobile.Droid.ViewModels.AgreementConfirm
{
    [Export(InstanceKind.Single, typeof(IEulaViewModel), typeof(DroidEulaViewModel))]
    public class DroidEulaViewModel : DialogViewModelBase, IDroidEulaViewModel
    {
        private readonly IAgreementConfirmationRepository _agreementConfirmationRepository;
        /// <summary>
        /// Handle returned by PostponeDialogs; other dialogs stay held back until Dispose releases
        /// it.
        /// </summary>
        private readonly IDisposable _dialogsPostponedOperation;
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Created once per view model; cancelling it in Dispose stops a confirmation still in
        /// flight.
        /// </summary>
        private readonly IPrivateCancellationToken _privateCancellationToken;

        /// <summary>
        /// Read by the acknowledge command's can-execute check, so the button is disabled while a
        /// confirmation runs.
        /// </summary>
        private bool _isInProgress;
        public override string AnalyticScreenId { get; } = "Eula";

        public DroidEulaViewModel(IDialogPostponeService dialogPostponeService, INavigationService navigationService,
            IBuildConfiguration buildConfiguration, IBrowserService browserService,
            ILinkLocalizationService linkLocalizationService, IAgreementConfirmationRepository agreementConfirmationRepository,
            IPrivateCancellationTokenFactory privateCancellationTokenFactory)
        {
            _navigationService = navigationService;
            _agreementConfirmationRepository = agreementConfirmationRepository;
            _privateCancellationToken = privateCancellationTokenFactory.Create();

            _dialogsPostponedOperation = dialogPostponeService.PostponeDialogs();

            MoreDetailsCommand = new MobileRelayCommand(() => browserService.OpenSystemPreferredBrowser(linkLocalizationService.FormatLinkWithLanguage(buildConfiguration.EulaLink)), null, true);
            AcknowledgeAndContinueCommand = new MobileRelayCommand(AcknowledgeAndContinueCommandExecute, () => !_isInProgress, true);
        }
        public Core.Binding.Core.IMobileCommand MoreDetailsCommand { get; }

        public Core.Binding.Core.IMobileCommand AcknowledgeAndContinueCommand { get; }

        public override string Title => MobileStrings.AgreementConfirm_OurEulaForMiriNexHasBeenUpdated;

        private async void AcknowledgeAndContinueCommandExecute()
        {
            // If the repository isn't ready, the tap is ignored and the progress flag is never
            // set.
            if (_agreementConfirmationRepository.IsNotReady())
            {
                return;
            }

            _isInProgress = true;
            // Raised before the await so the bound button disables at once and repeat taps do
            // nothing.
            AcknowledgeAndContinueCommand.RaiseCanExecuteChanged();

            // The call's result isn't used. Success is judged by the re-check below, so if the
            // EULA is still pending, the dialog stays open and the button turns back on.
            await _agreementConfirmationRepository.ConfirmAgreementAsync(AgreementType.Eula, _privateCancellationToken.PublicToken).HandleCancellation();

            bool isEulaConfirmed = IsEulaConfirmed(_agreementConfirmationRepository);

            _isInProgress = false;
            AcknowledgeAndContinueCommand.RaiseCanExecuteChanged();

            if (isEulaConfirmed)
            {
                _navigationService.TryDisposeAndClose(this);
            }
        }

        /// <summary>
        /// Confirmed means the EULA is missing from the pending list, so an empty list also counts
        /// as confirmed.
        /// </summary>
        private static bool IsEulaConfirmed(IAgreementConfirmationRepository agreementConfirmationRepository)
        {
            return !agreementConfirmationRepository.GetAgreementsForConfirmation()
                .Contains(AgreementType.Eula);
        }

        public override void Dispose()
        {
            // Cancelled first, so any pending confirmation stops before the commands and the
            // postponement are released.
            _privateCancellationToken.Cancel();

            MoreDetailsCommand.Dispose();
            AcknowledgeAndContinueCommand.Dispose();

            // Releasing the postponement lets the dialogs held back since construction appear.
            _dialogsPostponedOperation.Dispose();

            base.Dispose();
        }
    }
}
