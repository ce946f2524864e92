/*
 * An add-plugin button with a fixed title, icon and visibility. TapCommand raises Tapped with this
 * instance as the argument, and there is no long-tap command (it returns null).
 */
namespace Mobile.ViewModels.Controls.AddPlugin;

public class AddPluginButtonViewModel : ViewModel, IAddPluginButtonViewModel
{
    private Action<IAddPluginButtonViewModel> _tapped;

    public AddPluginButtonViewModel(IMobileRelayCommandFactory mobileRelayCommandFactory)
    {
        TapCommand = mobileRelayCommandFactory.Create(OnTapPerformed);
    }

    public string Title => MobileStrings.AddPlugin;

    public PluginButtonIcon Icon => PluginButtonIcon.AddPluginIcon;

    public bool IsVisible => true;

    public IMobileCommand TapCommand { get; }

    /// <summary>
    /// Explicit accessors route subscriptions to the private delegate that OnTapPerformed invokes;
    /// with no subscriber, a tap does nothing.
    /// </summary>
    public event Action<IAddPluginButtonViewModel> Tapped
    {
        add => _tapped += value;
        remove => _tapped -= value;
    }

    public IMobileCommand LongTapCommand => null;

    private void OnTapPerformed()
    {
        _tapped?.Invoke(this);
    }
}
