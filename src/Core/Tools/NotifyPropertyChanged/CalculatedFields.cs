/*
 * Caches a value computed by a delegate, and raises the owner's PropertyChanged under the given
 * name when Refresh finds a different result. The delegate runs once at creation and then once on
 * each Refresh.
 */
using System;
using System.Collections.Generic;

namespace Core.Tools.NotifyPropertyChanged;

public static class CalculatedFields
{
    public static ICalculatedField<T> CreateCalculatedField<T>(IRaisePropertyChanged owner, string propertyName, Func<T> calculate)
    {
        return new CalculatedField<T>(owner, propertyName, calculate);
    }

    private sealed class CalculatedField<T> : ICalculatedField<T>
    {
        private readonly IRaisePropertyChanged _owner;
        private readonly string _propertyName;
        private readonly Func<T> _calculate;
        private bool _isDisposed;

        public CalculatedField(IRaisePropertyChanged owner, string propertyName, Func<T> calculate)
        {
            _owner = owner;
            _propertyName = propertyName;
            _calculate = calculate;
            Value = calculate();
        }

        public T Value { get; private set; }

        public void Refresh()
        {
            var value = _calculate();

            // The delegate has already run even after Dispose; only the update and notification
            // are skipped. Equality uses EqualityComparer<T>.Default, so for a reference type
            // without an Equals override only a different instance counts as a change.
            if (_isDisposed || EqualityComparer<T>.Default.Equals(Value, value))
            {
                return;
            }

            Value = value;
            _owner.RaisePropertyChanged(_propertyName);
        }

        public void Dispose()
        {
            _isDisposed = true;
        }
    }
}
