/*
 * Backs a bottom sheet of settings for one plugin. InitializeAsync takes a PluginInfo and copies
 * its title and icon; the three toggle commands flip checkbox states, and the info and reorder
 * commands push further sheets carrying the same plugin. Each checkbox state lives in its own
 * thread-safe field created against this instance. Dispose then tears down the commands before
 * those fields.
 */
namespace Mobile.ViewModels.Controls.AddPlugin.BottomSheet;

[Export(
    InstanceKind.PerDependency,
    typeof(IPluginSettingsBottomSheetViewModel),
    typeof(PluginSettingsBottomSheetViewModel))]
public sealed class PluginSettingsBottomSheetViewModel
    : BottomSheetViewModelBase, IPluginSettingsBottomSheetViewModel
{
    private readonly IThreadSafeField<bool> _isEnabledField;
    private readonly IThreadSafeField<bool> _isGeneralCheckedField;
    private readonly IThreadSafeField<bool> _isNewOrderCheckedField;
    private readonly IThreadSafeField<bool> _isSymbolOverviewCheckedField;
    private readonly INavigationService _navigationService;
    private PluginInfo _pluginInfo;
    private string _title = "Plugin Settings";

    public PluginSettingsBottomSheetViewModel(INavigationService navigationService,
                                              INavigationCommandFactory navigationCommandFactory,
                                              IMobileRelayCommandFactory mobileRelayCommandFactory)
        : base(
            navigationService,
            navigationCommandFactory)
    {
        _navigationService = navigationService;
        // Enabled starts true and all three checkboxes start false. No command in this class
        // changes IsEnabled, so only its setter does.
        _isEnabledField = ThreadSafeFields.CreateMutable(
            this,
            true);

        _isGeneralCheckedField = ThreadSafeFields.CreateMutable(
            this,
            false);

        _isSymbolOverviewCheckedField = ThreadSafeFields.CreateMutable(
            this,
            false);

        _isNewOrderCheckedField = ThreadSafeFields.CreateMutable(
            this,
            false);

        GeneralToggleCommand = mobileRelayCommandFactory.Create(
            () =>
            {
                // Reads then writes the field, so two toggles racing on different threads can lose
                // one flip.
                IsGeneralChecked = !IsGeneralChecked;
            });

        // Uses the same read-then-flip pattern as the general toggle, applied to the symbol
        // overview field.
        SymbolOverviewToggleCommand = mobileRelayCommandFactory.Create(
            () =>
            {
                IsSymbolOverviewChecked = !IsSymbolOverviewChecked;
            });

        NewOrderToggleCommand = mobileRelayCommandFactory.Create(
            () =>
            {
                IsNewOrderChecked = !IsNewOrderChecked;
            });

        // Both handlers read PluginInfo at tap time, so they carry whatever InitializeAsync
        // stored, or the default when nothing was stored.
        InfoCommand = mobileRelayCommandFactory.Create(OnInfoTapped);
        ReorderCommand = mobileRelayCommandFactory.Create(OnReorderTapped);
    }

    /// <summary>
    /// Only the first InitializeAsync call is meant to apply its parameter.
    /// </summary>
    public bool IsSecondInitializationAllowed => false;

    public Task InitializeAsync(object parameter)
    {
        // Any other parameter type leaves the default title, icon and plugin info.
        if (parameter is PluginInfo pluginInfo)
        {
            _pluginInfo = pluginInfo;
            // Title and Icon are copied values taken once. Later changes to the PluginInfo object
            // are not seen, and this class raises no change notice for either.
            _title = _pluginInfo.Title;
            Icon = _pluginInfo.Icon;
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Reads "Plugin Settings" until InitializeAsync receives a PluginInfo.
    /// </summary>
    public override string Title => _title;
    public override string AnalyticScreenId => "PluginSettingsBottomSheet";

    /// <summary>
    /// Falls back to PluginInfo.Default when no PluginInfo was passed, so the info and reorder
    /// sheets never receive null.
    /// </summary>
    public PluginInfo PluginInfo => _pluginInfo ?? PluginInfo.Default;

    public IMobileCommand InfoCommand { get; }

    public IMobileCommand ReorderCommand { get; }

    public IMobileCommand GeneralToggleCommand { get; }
    public IMobileCommand SymbolOverviewToggleCommand { get; }
    public IMobileCommand NewOrderToggleCommand { get; }

    /// <summary>
    /// Holds the enum's default value until a PluginInfo is applied.
    /// </summary>
    public PluginButtonIcon Icon { get; private set; }

    public bool IsEnabled
    {
        get => _isEnabledField.Get();
        set => _isEnabledField.Set(value);
    }

    public bool IsGeneralChecked
    {
        get => _isGeneralCheckedField.Get();
        set => _isGeneralCheckedField.Set(value);
    }

    public bool IsSymbolOverviewChecked
    {
        get => _isSymbolOverviewCheckedField.Get();
        set => _isSymbolOverviewCheckedField.Set(value);
    }

    public bool IsNewOrderChecked
    {
        get => _isNewOrderCheckedField.Get();
        set => _isNewOrderCheckedField.Set(value);
    }

    private void OnInfoTapped()
    {
        // The target sheet is named by its view-model interface type, and the plugin goes along as
        // the navigation parameter. The reorder handler below follows the same pattern.
        _navigationService.Push(typeof(IPluginInfoBottomSheetViewModel), PluginInfo);
    }

    private void OnReorderTapped()
    {
        _navigationService.Push(typeof(IPluginReorderBottomSheetViewModel), PluginInfo);
    }

    /// <summary>
    /// Commands go first so no toggle can write to a field after that field is disposed.
    /// </summary>
    public override void Dispose()
    {
        InfoCommand.Dispose();
        ReorderCommand.Dispose();
        GeneralToggleCommand.Dispose(); 
        SymbolOverviewToggleCommand.Dispose();
        NewOrderToggleCommand.Dispose();
        // The IsEnabled field is disposed with the rest, even though no command writes to it.
        _isEnabledField.Dispose();
        _isGeneralCheckedField.Dispose();
        _isSymbolOverviewCheckedField.Dispose();
        _isNewOrderCheckedField.Dispose();
        base.Dispose();
    }
}
