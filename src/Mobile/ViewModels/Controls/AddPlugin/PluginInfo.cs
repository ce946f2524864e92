/*
 * Immutable plugin description with a shared fallback instance and an explicit conversion from a
 * plugin button view model.
 */
namespace Mobile.ViewModels.Controls.AddPlugin
{
    public sealed record PluginInfo(string Title, PluginButtonIcon Icon, float DesiredHeight)
    {
        public static readonly PluginInfo Default = new (
            Title: "Plugin name",
            Icon: PluginButtonIcon.Open40,
            DesiredHeight: 0.4f
            );

        public static explicit operator PluginInfo(PluginButtonViewModel viewModel)
        {
            // DesiredPartOfBottomSheetHeight becomes DesiredHeight, and callers must cast
            // explicitly.
            return new(viewModel.Title, viewModel.Icon, viewModel.DesiredPartOfBottomSheetHeight);
        }
    }
}
