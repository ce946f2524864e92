/*
 * Bottom-sheet view model that takes a PluginInfo as its navigation parameter and copies its
 * title, icon and height into its own read-only properties. The work finishes synchronously and
 * returns a completed task. Until InitializeAsync runs, the properties hold only default values.
 */
using Core.Container;
using Mobile.ViewModels.Base;
using Mobile.ViewModels.Commands.Navigation;
using Mobile.ViewModels.Services.Navigation;
using System.Threading.Tasks;

namespace Mobile.ViewModels.Controls.AddPlugin.BottomSheet
{
    [Export(InstanceKind.PerDependency, typeof(IPluginBottomSheetViewModel))]
    public sealed class PluginBottomSheetViewModel : BottomSheetViewModelBase, IPluginBottomSheetViewModel
    {
        /// <summary>
        /// Null until InitializeAsync runs, so Title reads null before then.
        /// </summary>
        string _title;

        public PluginBottomSheetViewModel(INavigationService navigationService, INavigationCommandFactory navigationCommandFactory) : base(navigationService, navigationCommandFactory)
        {
        }

        public PluginButtonIcon Icon { get; private set; }
        public float Height { get; private set; }
        public override string Title => _title;
        public override string AnalyticScreenId => "PluginBottomSheet";
        public bool IsSecondInitializationAllowed { get; } = false;

        public Task InitializeAsync(object parameter)
        {
            // A null parameter falls back to PluginInfo.Default. Any other non-PluginInfo value
            // makes the cast throw, whereas the sibling sheets silently ignore it.
            PluginInfo info = parameter is null ? PluginInfo.Default : (PluginInfo)parameter;
            _title = info.Title;
            Height = info.DesiredHeight;
            Icon = info.Icon;
            return Task.CompletedTask;
        }
    }
}
