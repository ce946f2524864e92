/*
 * Tests the plugin button strip and its bottom sheets. Every call that touches navigation runs on
 * the UI thread, and opened sheets are read from INavigationService.OpenViewModels in push order.
 * Sheets take the PluginInfo passed to Push, or PluginInfo.Default when given anything else. The
 * settings sheet's toggles raise one change each, and its commands open the info and reorder
 * sheets for the same plugin.
 */
using Mobile.ViewModels.Chart.FullScreenChart.Alerts;
using Mobile.ViewModels.Controls.AddPlugin;
using Mobile.ViewModels.Controls.AddPlugin.BottomSheet;
using Mobile.ViewModels.Services.Navigation;
using Xunit;

namespace Mobile.Tests.ViewModels;

public class PluginButtonsTests
{
    [Fact]
    public async Task AddButtonInsertsTheNextSampleAndTapsOpenTheSheets()
    {
        using var run = new AppRun();
        await run.App.Start();
        var navigation = run.Get<INavigationService>();

        var (titles, lastIsAdd) = await run.OnUI(() =>
        {
            var control = run.Get<IPluginButtonsControlViewModel>();
            // The strip starts with only the Add button.
            var add = control.Buttons.Single();
            // Nine taps add nine samples ahead of Add, in the order the assert spells out, and Add
            // stays last.
            for (var tap = 0; tap < 9; tap++)
            {
                add.TapCommand.Execute(null);
            }

            // A tap opens the first plugin's sheet and a long tap opens settings for the second;
            // these become open view models 0 and 1.
            control.Buttons[0].TapCommand.Execute(null);
            control.Buttons[1].LongTapCommand.Execute(null);
            return (control.Buttons.Select(button => button.Title).ToArray(), control.Buttons[^1] == add);
        });

        Assert.Equal(new[] { "Test 100", "Test 40", "Test 20", "Test 20", "Test 40", "Test 50", "Test 60", "Test 80", "Test 100", "Add plugin" }, titles);
        Assert.True(lastIsAdd);
        var sheet = Assert.IsAssignableFrom<IPluginBottomSheetViewModel>(navigation.OpenViewModels[0]);
        // The sheet takes its title, a height of 1 and its icon from the Test 100 sample.
        Assert.Equal(("Test 100", 1F, PluginButtonIcon.Open100), (sheet.Title, sheet.Height, sheet.Icon));
        var settings = Assert.IsAssignableFrom<IPluginSettingsBottomSheetViewModel>(navigation.OpenViewModels[1]);
        Assert.Equal(new PluginInfo("Test 40", PluginButtonIcon.Open40v2, 0.4F), settings.PluginInfo);
    }

    [Fact]
    public async Task SheetsTakeTheirPluginInfoOrDefaultAndSettingsOpenInfoAndReorder()
    {
        using var run = new AppRun();
        await run.App.Start();
        var navigation = run.Get<INavigationService>();
        var info = new PluginInfo("Journal", PluginButtonIcon.Open60, 0.6F);

        var settings = await run.OnUI(() =>
        {
            // A PluginInfo, a null and a string are passed; only the first is used, and the other
            // two give PluginInfo.Default.
            navigation.Push(typeof(IPluginSettingsBottomSheetViewModel), info);
            navigation.Push(typeof(IPluginBottomSheetViewModel), null);
            navigation.Push(typeof(IPluginReorderBottomSheetViewModel), "not a plugin");
            return (IPluginSettingsBottomSheetViewModel)navigation.OpenViewModels[0];
        });

        Assert.Equal(("Journal", PluginButtonIcon.Open60), (settings.Title, settings.Icon));
        Assert.Equal(PluginInfo.Default.Title, ((IPluginBottomSheetViewModel)navigation.OpenViewModels[1]).Title);
        Assert.Same(PluginInfo.Default, ((IPluginReorderBottomSheetViewModel)navigation.OpenViewModels[2]).PluginInfo);

        var changed = new List<string>();
        // Each toggle is expected to flip only its own flag and raise one change for it, so two
        // NewOrder toggles leave it false.
        settings.PropertyChanged += (_, args) => changed.Add(args.PropertyName);
        settings.GeneralToggleCommand.Execute(null);
        settings.NewOrderToggleCommand.Execute(null);
        settings.NewOrderToggleCommand.Execute(null);
        Assert.Equal((true, false, false), (settings.IsGeneralChecked, settings.IsSymbolOverviewChecked, settings.IsNewOrderChecked));
        Assert.Equal(new[] { "IsGeneralChecked", "IsNewOrderChecked", "IsNewOrderChecked" }, changed);

        await run.OnUI(() =>
        {
            settings.InfoCommand.Execute(null);
            settings.ReorderCommand.Execute(null);
        });
        // The info and reorder sheets opened from settings share the very PluginInfo instance that
        // settings was given.
        Assert.Same(info, ((IPluginInfoBottomSheetViewModel)navigation.OpenViewModels[3]).PluginInfo);
        Assert.Same(info, ((IPluginReorderBottomSheetViewModel)navigation.OpenViewModels[4]).PluginInfo);

        await run.OnUI(() => settings.CloseCommand.Execute(null));
        Assert.DoesNotContain(settings, navigation.OpenViewModels);
    }

    [Fact]
    public async Task AlertReachesASubscriberOfTheProvider()
    {
        using var run = new AppRun();
        IChartAlertMessage received = null;
        // Without starting the app, an alert shown through the service must reach a subscriber of
        // the provider with equal text and icon.
        run.Get<IChartAlertMessageProvider>().MessageAdded += message => received = message;

        run.Get<IChartAlertMessageService>().ShowAlert("Stop loss set", ChartAlertMessageIcon.SL);

        Assert.Equal(new ChartAlertMessage("Stop loss set", ChartAlertMessageIcon.SL), received);
    }
}
