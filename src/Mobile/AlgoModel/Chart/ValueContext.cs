/*
 * Holds one value behind a lock, so a read and a write from different threads never see a
 * half-written value, such as a large struct. It raises no event on change.
 */
namespace Mobile.AlgoModel.Chart;

public sealed class ValueContext<T> : IValueContext<T>
{
    private readonly object _lock = new();
    private T _value;

    public ValueContext(T value)
    {
        _value = value;
    }

    public T Value
    {
        get
        {
            lock (_lock)
            {
                return _value;
            }
        }
    }

    public void SetValue(T value)
    {
        lock (_lock)
        {
            _value = value;
        }
    }
}
