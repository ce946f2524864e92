namespace Mobile.AlgoModel.Chart;

/// <summary>
/// One value of a chart's state that any thread may read and set.
/// </summary>
public interface IValueContext<T>
{
    T Value { get; }
    void SetValue(T value);
}
