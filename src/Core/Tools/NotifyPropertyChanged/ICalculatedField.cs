using System;

namespace Core.Tools.NotifyPropertyChanged;

/// <summary>
/// A property's value computed by a function; Refresh computes it again and raises the owner's
/// PropertyChanged when it changed.
/// </summary>
public interface ICalculatedField<out T> : IDisposable
{
    T Value { get; }
    void Refresh();
}
