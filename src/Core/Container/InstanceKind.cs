namespace Core.Container;

/// <summary>
/// Enum representing the possible kinds of object instances to construct.
/// </summary>
public enum InstanceKind
{
    /// <summary>
    /// A single instance is created for the whole application.
    /// </summary>
    Single,

    /// <summary>
    /// A new instance is created for every dependency.
    /// </summary>
    PerDependency
}
