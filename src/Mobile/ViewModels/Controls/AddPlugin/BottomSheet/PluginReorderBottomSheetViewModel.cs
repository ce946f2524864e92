/*
 * Bottom-sheet view model for reordering a plugin. It stores the PluginInfo handed to
 * InitializeAsync and exposes it, falling back to PluginInfo.Default. The sheet title stays the
 * fixed text "Reorder" whatever the plugin.
 */
using Core.Container;
using Core.Tools.NotifyPropertyChanged;
using Mobile.ViewModels.Base;
using Mobile.ViewModels.Commands.Navigation;
using Mobile.ViewModels.Services.Navigation;
using System.Threading.Tasks;

namespace Mobile.ViewModels.Controls.AddPlugin.BottomSheet
{
    [Export(InstanceKind.PerDependency, typeof(IPluginReorderBottomSheetViewModel), typeof(PluginReorderBottomSheetViewModel))]
    public sealed class PluginReorderBottomSheetViewModel : BottomSheetViewModelBase, IPluginReorderBottomSheetViewModel
    {
        /// <summary>
        /// Starts null and is read only through PluginInfo, which substitutes the default.
        /// </summary>
        private PluginInfo _pluginInfo = null;

        public PluginReorderBottomSheetViewModel(INavigationService navigationService, INavigationCommandFactory navigationCommandFactory) : base(navigationService, navigationCommandFactory) {}

        public bool IsSecondInitializationAllowed { get; } = false;

        public Task InitializeAsync(object parameter)
        {
            // Only a PluginInfo parameter is kept; null or any other type leaves the field null.
            if (parameter is PluginInfo info)
            {
                _pluginInfo = info;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Fixed, so unlike the info sheet the title does not follow the plugin.
        /// </summary>
        public override string Title => "Reorder";
        public override string AnalyticScreenId => "PluginReorderBottomSheet";
        public PluginInfo PluginInfo => _pluginInfo ?? PluginInfo.Default;
    }
}
