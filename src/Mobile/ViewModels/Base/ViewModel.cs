using System.ComponentModel;
using Core.Tools;

namespace Mobile.ViewModels.Base;

/// <summary>
/// Base of the view models: property change notification, and disposables released with it.
/// </summary>
public abstract class ViewModel : IViewModel
{
    protected CompositeDisposable CompositeDisposable { get; } = new();

    public event PropertyChangedEventHandler PropertyChanged;

    public void RaisePropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public virtual void Dispose()
    {
        CompositeDisposable.Dispose();
    }
}
