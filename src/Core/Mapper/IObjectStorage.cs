namespace Core.Mapper;

/// <summary>
/// Named values of one stored object.
/// </summary>
public interface IObjectStorage
{
    /// <summary>
    /// The value stored under the name, or null when there is none.
    /// </summary>
    object this[string name] { get; }

    void Add(string name, object value);
}
