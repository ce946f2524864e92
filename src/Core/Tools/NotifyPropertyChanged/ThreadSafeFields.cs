/*
 * Holds a value behind a lock so any thread can get or set it. The owner's PropertyChanged is
 * raised only when a set actually changes the value; after Dispose, sets are ignored.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Core.Tools.NotifyPropertyChanged;

public static class ThreadSafeFields
{
    public static IThreadSafeField<T> CreateMutable<T>(IRaisePropertyChanged owner, T initialValue)
    {
        return new MutableField<T>(owner, initialValue);
    }

    private sealed class MutableField<T>(IRaisePropertyChanged owner, T value) : IThreadSafeField<T>
    {
        private readonly object _lock = new();
        private bool _isDisposed;

        public T Get()
        {
            lock (_lock)
            {
                return value;
            }
        }

        /// <summary>
        /// When Set is called from a property setter, propertyName defaults to that property's
        /// name.
        /// </summary>
        public void Set(T newValue, [CallerMemberName] string propertyName = null)
        {
            lock (_lock)
            {
                if (_isDisposed || EqualityComparer<T>.Default.Equals(value, newValue))
                {
                    return;
                }

                value = newValue;
            }

            // The notification is raised outside the lock and on the setter's thread, so handlers
            // that call Get do not block.
            owner.RaisePropertyChanged(propertyName);
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _isDisposed = true;
            }
        }
    }
}
