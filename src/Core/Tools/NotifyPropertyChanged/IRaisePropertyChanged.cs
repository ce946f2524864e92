using System.ComponentModel;

namespace Core.Tools.NotifyPropertyChanged;

/// <summary>
/// An object that raises PropertyChanged for a property on request.
/// </summary>
public interface IRaisePropertyChanged : INotifyPropertyChanged
{
    void RaisePropertyChanged(string propertyName);
}
