namespace Mobile.Domain.Geometry;

/// <summary>
/// A size on the screen in pixels.
/// </summary>
public readonly record struct Bounds(double Width, double Height);
