/*
 * Supplies the buttons for the plugin control: a new add-plugin button on each request, and, in
 * turn, entries from a fixed set of eight test plugin buttons built once in the constructor.
 * GetNextDummyPluginButton walks that array round-robin through a shared index, so after the last
 * entry it starts again and returns the same instances. Create builds a fresh array on every call,
 * and the constructor keeps the one it gets.
 */
namespace Mobile.ViewModels.Controls.AddPlugin;

[Export(InstanceKind.PerDependency, typeof(IPluginElementsCollectionFactory))]
public sealed class PluginElementsCollectionFactory
    : IPluginElementsCollectionFactory
{
    private readonly IPluginButtonViewModel[] _dummyPluginButtonViewModels;
    private readonly IMobileRelayCommandFactory _mobileRelayCommandFactory;
    private readonly INavigationService _navigationService;
    /// <summary>
    /// Index of the next array entry to hand out; the wrap below keeps it within 0..Length-1.
    /// </summary>
    private int _nextDummyIndex;

    public PluginElementsCollectionFactory(IMobileRelayCommandFactory mobileRelayCommandFactory,
                                           INavigationService navigationService)
    {
        _mobileRelayCommandFactory = mobileRelayCommandFactory;
        _navigationService = navigationService;
        _dummyPluginButtonViewModels = Create();
    }

    /// <summary>
    /// Throws if the array is empty; otherwise it returns the current entry and advances the index.
    /// With eight entries, successive calls return entries 0, 1, ..., 7 and then 0 again.
    /// </summary>
    public IPluginButtonViewModel GetNextDummyPluginButton()
    {
        if (_dummyPluginButtonViewModels.IsEmpty())
        {
            throw new InvalidOperationException("No dummy plugin buttons available");
        }

        var result = _dummyPluginButtonViewModels[_nextDummyIndex];
        ++_nextDummyIndex;

        // After entry 7 is returned the index becomes 8, which equals Length, so it resets to 0.
        if (_nextDummyIndex >= _dummyPluginButtonViewModels.Length)
        {
            _nextDummyIndex = 0;
        }

        return result;
    }

    /// <summary>
    /// Returns a new instance on each call, passing it only the command factory.
    /// </summary>
    public IAddPluginButtonViewModel CreateAddPluginButton()
    {
        return new AddPluginButtonViewModel(_mobileRelayCommandFactory);
    }

    /// <summary>
    /// Each entry's height fraction matches the number in its title, from 1 down to 0.2. The titles
    /// "Test 20" and "Test 40" each appear twice, with different icon variants.
    /// </summary>
    public IPluginButtonViewModel[] Create()
    {
        return new IPluginButtonViewModel[]
        {
            new PluginButtonViewModel(
                "Test 100",
                PluginButtonIcon.Open100,
                1F,
                _mobileRelayCommandFactory,
                _navigationService),
            new PluginButtonViewModel(
                "Test 80",
                PluginButtonIcon.Open80,
                0.8F,
                _mobileRelayCommandFactory,
                _navigationService),
            new PluginButtonViewModel(
                "Test 60",
                PluginButtonIcon.Open60,
                0.6F,
                _mobileRelayCommandFactory,
                _navigationService),
            new PluginButtonViewModel(
                "Test 50",
                PluginButtonIcon.Open50,
                0.5F,
                _mobileRelayCommandFactory,
                _navigationService),
            new PluginButtonViewModel(
                "Test 40",
                PluginButtonIcon.Open40,
                0.4F,
                _mobileRelayCommandFactory,
                _navigationService),
            new PluginButtonViewModel(
                "Test 20",
                PluginButtonIcon.Open20,
                0.2F,
                _mobileRelayCommandFactory,
                _navigationService),
            new PluginButtonViewModel(
                "Test 20",
                PluginButtonIcon.Open20v2,
                0.2F,
                _mobileRelayCommandFactory,
                _navigationService),
            new PluginButtonViewModel(
                "Test 40",
                PluginButtonIcon.Open40v2,
                0.4F,
                _mobileRelayCommandFactory,
                _navigationService),
        };
    }
}
