/*
 * Tests the EULA dialog view model against the started app. Acknowledging sends the agreement
 * confirmation and closes the dialog once the server answers, while a refused confirmation keeps
 * the dialog open and usable. A tap before the agreement repository is ready does nothing. More
 * details opens a link, and other dialogs wait until the EULA closes. OpenEula resolves the view
 * model and pushes it on the UI thread.
 */
using System.Globalization;
using Core.Protobuf.Social;
using Mobile.Domain.AgreementConfirmation;
using Mobile.Domain.Extensions;
using Mobile.ViewModels.AgreementConfirm;
using Mobile.ViewModels.Dialogs;
using Mobile.ViewModels.Services.Navigation;
using Xunit;

namespace Mobile.Tests.ViewModels;

public class EulaTests
{
    [Fact]
    public async Task AcknowledgeConfirmsOnTheServerAndClosesTheDialog()
    {
        using var run = new AppRun("token-alice");
        await run.App.Start();
        await run.Get<IAgreementConfirmationRepository>().ReadyAsync().WaitAsync(TimeSpan.FromSeconds(10));
        var eula = await OpenEula(run);
        // Holding back the confirm request keeps the command in flight, so its disabled state can
        // be checked.
        run.Server.HoldBack<ProtoSLConfirmAgreementReq>();

        await run.OnUI(() => eula.AcknowledgeAndContinueCommand.Execute(null));
        await Task.Delay(100);
        Assert.False(await run.OnUI(() => eula.AcknowledgeAndContinueCommand.CanExecute(null)));

        // Once the reply arrives, the dialog must leave the navigation stack and the seeded user
        // must have no pending agreements left.
        run.Server.Release<ProtoSLConfirmAgreementReq>();
        await run.WaitUntil(() => !run.Get<INavigationService>().OpenViewModels.Contains(eula));
        Assert.Empty(run.Server.Seed.Users[0].PendingAgreements);
    }

    [Fact]
    public async Task RefusedConfirmationLeavesTheDialogOpenAndTheCommandEnabled()
    {
        // This token's account is expected to have its confirmation refused.
        using var run = new AppRun("token-erin");
        await run.App.Start();
        await run.Get<IAgreementConfirmationRepository>().ReadyAsync().WaitAsync(TimeSpan.FromSeconds(10));
        var eula = await OpenEula(run);

        await run.OnUI(() => eula.AcknowledgeAndContinueCommand.Execute(null));
        await Task.Delay(300);

        Assert.Contains(eula, run.Get<INavigationService>().OpenViewModels);
        Assert.True(await run.OnUI(() => eula.AcknowledgeAndContinueCommand.CanExecute(null)));
    }

    [Fact]
    public async Task TapBeforeTheRepositoryIsReadyDoesNothing()
    {
        // The repository is not awaited, and the confirm request is held back so that no reply
        // could hide a request sent too early.
        using var run = new AppRun();
        await run.App.Start();
        var eula = await OpenEula(run);
        run.Server.HoldBack<ProtoSLConfirmAgreementReq>();

        await run.OnUI(() => eula.AcknowledgeAndContinueCommand.Execute(null));

        Assert.True(await run.OnUI(() => eula.AcknowledgeAndContinueCommand.CanExecute(null)));
        Assert.Contains(eula, run.Get<INavigationService>().OpenViewModels);
    }

    [Fact]
    public async Task MoreDetailsOpensTheLinkAndOtherDialogsWaitForTheEula()
    {
        using var run = new AppRun();
        await run.App.Start();
        var eula = await OpenEula(run);

        await run.OnUI(() => eula.MoreDetailsCommand.Execute(null));
        // The link ends with the current UI culture's two-letter language code.
        Assert.Equal("https://www.example.com/legal/eula?lang=" + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, run.Browser.OpenedLinks.Single());

        // Shown while the EULA is open, this dialog is expected neither to appear nor to complete.
        var dialog = run.Get<IDialogService>().ShowDialogAsync("Later", "message", "Yes", "No");
        await Task.Delay(100);
        Assert.False(dialog.IsCompleted);
        Assert.Empty(run.Dialogs.ShownTitles);

        await run.OnUI(() => run.Get<INavigationService>().TryDisposeAndClose(eula));
        // Closing the EULA lets the waiting dialog show, and it is expected to complete with the
        // positive button.
        Assert.True((await dialog.WaitAsync(TimeSpan.FromSeconds(10))).SucceededWith(DialogButton.Positive));
        Assert.Equal("Later", run.Dialogs.ShownTitles.Single());
    }

    private static async Task<IEulaViewModel> OpenEula(AppRun run)
    {
        return await run.OnUI(() =>
        {
            var eula = run.Get<IEulaViewModel>();
            run.Get<INavigationService>().Push(eula);
            return eula;
        });
    }
}
