using Mobile.ViewModels.Chart.FullScreenChart.Alerts;
using Mobile.ViewModels.Controls.AddPlugin;
using Mobile.ViewModels.Controls.AddPlugin.BottomSheet;
using Mobile.ViewModels.Dialogs;
using StrongInject;

namespace Mobile.ViewModels
{
    [Register(typeof(MobileRelayCommandFactory), Scope.SingleInstance, typeof(IMobileRelayCommandFactory))]
    [Register(typeof(NavigationCommandFactory), Scope.SingleInstance, typeof(INavigationCommandFactory))]
    [Register(typeof(NavigationService), Scope.SingleInstance, typeof(INavigationService))]
    [Register(typeof(DialogService), Scope.SingleInstance, typeof(IDialogService), typeof(IDialogPostponeService))]
    [Register(typeof(PluginButtonsControlViewModel), Scope.InstancePerDependency, typeof(IPluginButtonsControlViewModel))]
    [Register(typeof(PluginElementsCollectionFactory), Scope.InstancePerDependency, typeof(IPluginElementsCollectionFactory))]
    [Register(typeof(PluginBottomSheetViewModel), Scope.InstancePerDependency, typeof(IPluginBottomSheetViewModel))]
    [Register(typeof(PluginSettingsBottomSheetViewModel), Scope.InstancePerDependency, typeof(IPluginSettingsBottomSheetViewModel), typeof(PluginSettingsBottomSheetViewModel))]
    [Register(typeof(PluginInfoBottomSheetViewModel), Scope.InstancePerDependency, typeof(IPluginInfoBottomSheetViewModel), typeof(PluginInfoBottomSheetViewModel))]
    [Register(typeof(PluginReorderBottomSheetViewModel), Scope.InstancePerDependency, typeof(IPluginReorderBottomSheetViewModel), typeof(PluginReorderBottomSheetViewModel))]
    [Register(typeof(ChartAlertMessageService), Scope.SingleInstance, typeof(IChartAlertMessageService), typeof(IChartAlertMessageProvider))]
    public sealed class GeneratedAssemblyModule
    {
    }
}
