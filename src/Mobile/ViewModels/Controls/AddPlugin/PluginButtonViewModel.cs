/*
 * A single plugin button that holds a title, an icon and a desired bottom-sheet height fraction,
 * and opens bottom sheets through the navigation service. A tap pushes the plugin bottom sheet and
 * a long tap pushes the plugin settings bottom sheet; each passes this button converted to
 * PluginInfo. Both commands are added to CompositeDisposable, so they are released together with
 * the view model.
 */
using Mobile.ViewModels.Controls.AddPlugin.BottomSheet;

namespace Mobile.ViewModels.Controls.AddPlugin;

public sealed class PluginButtonViewModel : ViewModel, IPluginButtonViewModel
{
    private readonly INavigationService _navigationService;

    private bool _isVisible = true;

    public PluginButtonViewModel(
        string title,
        PluginButtonIcon icon,
        float desiredPartOfBottomSheetHeight,
        IMobileRelayCommandFactory mobileRelayCommandFactory,
        INavigationService navigationService)
    {
        Title = title;
        Icon = icon;
        // Clamped into 0..1, for example 1.3 becomes 1 and -0.2 becomes 0.
        DesiredPartOfBottomSheetHeight = Math.Clamp(desiredPartOfBottomSheetHeight, 0, 1);
        _navigationService = navigationService;

        TapCommand = mobileRelayCommandFactory.Create(OnTapPerformed)
                                              .AddTo(CompositeDisposable);
        LongTapCommand =  mobileRelayCommandFactory.Create(OnLongTap)
                                                   .AddTo(CompositeDisposable);
    }

    public float DesiredPartOfBottomSheetHeight { get; }

    public string Title { get; }
    
    public PluginButtonIcon Icon { get; }
    
    public IMobileCommand TapCommand { get; }
    
    public IMobileCommand LongTapCommand { get; }

    public bool IsVisible
    {
        get => _isVisible;
        // SetProperty stores the value and notifies bindings when it changes.
        set => this.SetProperty(ref _isVisible, value);
    }

    private void OnLongTap()
    {
        _navigationService.Push(typeof(IPluginSettingsBottomSheetViewModel), (PluginInfo)this);
    }

    private void OnTapPerformed()
    {
        _navigationService.Push(typeof(IPluginBottomSheetViewModel), (PluginInfo)this);
    }
}
