namespace Mobile.ViewModels.Controls.AddPlugin;

/// <summary>
/// Plugin button that must be disposed by its owner.
/// </summary>
public interface IPluginButtonViewModel : IPluginSystemButtonViewModel, IDisposable
{
    /// <summary>
    /// Высота нижнего шита, сколько он должен занимать, когда по нему кликаем
    /// </summary>
    float DesiredPartOfBottomSheetHeight { get; }
}
