using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Core.Tools.NotifyPropertyChanged;

public static class PropertyChangedExtensions
{
    /// <summary>
    /// Stores the value and raises PropertyChanged when it differs from the stored one.
    /// </summary>
    public static bool SetProperty<T>(this IRaisePropertyChanged owner, ref T field, T value,
        [CallerMemberName] string propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value))
        {
            return false;
        }

        field = value;
        owner.RaisePropertyChanged(propertyName);
        return true;
    }
}
