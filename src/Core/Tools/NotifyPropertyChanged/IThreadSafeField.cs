using System;
using System.Runtime.CompilerServices;

namespace Core.Tools.NotifyPropertyChanged;

/// <summary>
/// A property's value that any thread may read and write; a change raises the owner's
/// PropertyChanged for the property that sets it, until the field is disposed.
/// </summary>
public interface IThreadSafeField<T> : IDisposable
{
    T Get();
    void Set(T value, [CallerMemberName] string propertyName = null);
}
