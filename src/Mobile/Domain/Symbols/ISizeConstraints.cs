namespace Mobile.Domain.Symbols;

/// <summary>
/// The smallest and largest order size a symbol allows.
/// </summary>
public interface ISizeConstraints
{
    decimal Min { get; }
    decimal Max { get; }
}
