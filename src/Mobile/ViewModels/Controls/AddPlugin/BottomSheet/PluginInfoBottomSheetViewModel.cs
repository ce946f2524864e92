/*
 * Bottom-sheet view model that keeps the PluginInfo passed at initialization and exposes it, with
 * its title, for binding. It holds the record itself rather than copying its values. When no
 * record was stored, it falls back to PluginInfo.Default.
 */
using Core.Container;
using Mobile.ViewModels.Base;
using Mobile.ViewModels.Commands.Navigation;
using Mobile.ViewModels.Services.Navigation;
using System.Threading.Tasks;

namespace Mobile.ViewModels.Controls.AddPlugin.BottomSheet
{
    [Export(InstanceKind.PerDependency, typeof(IPluginInfoBottomSheetViewModel), typeof(PluginInfoBottomSheetViewModel))]
    public sealed class PluginInfoBottomSheetViewModel : BottomSheetViewModelBase, IPluginInfoBottomSheetViewModel
    {
        private PluginInfo _pluginInfo;

        public PluginInfoBottomSheetViewModel(INavigationService navigationService, INavigationCommandFactory navigationCommandFactory) : base(navigationService, navigationCommandFactory)
        {
        }

        public bool IsSecondInitializationAllowed { get; } = false;

        public Task InitializeAsync(object parameter)
        {
            // A null or non-PluginInfo parameter is silently ignored and leaves _pluginInfo
            // unchanged, so PluginInfo reports the default.
            if (parameter is PluginInfo info)
            {
                _pluginInfo = info;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Reads through PluginInfo, so before initialization it yields the default title instead
        /// of null.
        /// </summary>
        public override string Title => PluginInfo.Title;
        public override string AnalyticScreenId => "PluginInfoBottomSheet";
        public PluginInfo PluginInfo => _pluginInfo ?? PluginInfo.Default;
    }
}
