/*
 * Holds the list of plugin buttons shown by the control, which starts with only the add-plugin
 * button. Each tap on that button inserts the factory's next dummy button at index 0, so new
 * buttons appear first and the add button stays last. The control's visibility comes from the
 * build configuration's test-tools flag. Dispose disposes the listed buttons that are disposable,
 * empties the list and detaches the tap handler.
 */
namespace Mobile.ViewModels.Controls.AddPlugin;

[Export(
    InstanceKind.PerDependency,
    typeof(IPluginButtonsControlViewModel))]
public sealed class PluginButtonsControlViewModel
    : ViewModel,
      IPluginButtonsControlViewModel
{
    private readonly IAddPluginButtonViewModel _addPluginButtonViewModel;
    private readonly IBuildConfiguration _buildConfiguration;
    private readonly IPluginElementsCollectionFactory _buttonsCollectionFactory;
    private readonly FastObservableCollection<IPluginSystemButtonViewModel> _pluginsViewModelCollection;

    public PluginButtonsControlViewModel(
        IPluginElementsCollectionFactory buttonsCollectionFactory,
        IBuildConfiguration buildConfiguration)
    {
        _buttonsCollectionFactory = buttonsCollectionFactory;
        _buildConfiguration = buildConfiguration;
        _pluginsViewModelCollection = new FastObservableCollection<IPluginSystemButtonViewModel>();
        // Buttons wraps the same backing collection, so the inserts and clears below show through
        // it.
        Buttons = _pluginsViewModelCollection.AsUIThreadCollection();
        _addPluginButtonViewModel = _buttonsCollectionFactory.CreateAddPluginButton();
        // Must run after the add button is created, because it adds that button as the only item.
        RefreshParameters();

        _addPluginButtonViewModel.Tapped += OnAddPluginButtonTapped;
    }

    public UIThreadCollection<IPluginSystemButtonViewModel> Buttons { get; }

    public bool IsVisible => _buildConfiguration.ShowTestTools;

    private void OnAddPluginButtonTapped(IAddPluginButtonViewModel _)
    {
        _pluginsViewModelCollection.Insert(0, _buttonsCollectionFactory.GetNextDummyPluginButton());
    }

    private void RefreshParameters()
    {
        _pluginsViewModelCollection.Clear();
        _pluginsViewModelCollection.Add(_addPluginButtonViewModel);
    }

    public override void Dispose()
    {
        // DisposeIfDisposable skips items that are not IDisposable.
        _pluginsViewModelCollection.ForEach(d => d.DisposeIfDisposable());
        _pluginsViewModelCollection.Clear();
        _addPluginButtonViewModel.Tapped -= OnAddPluginButtonTapped;

        base.Dispose();
    }
}
