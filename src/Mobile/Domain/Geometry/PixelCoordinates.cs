/*
 * Componentwise arithmetic on screen points; for example, (a + b) / 2 gives the midpoint, and
 * record struct equality compares X and Y.
 */
namespace Mobile.Domain.Geometry;

/// <summary>
/// A point on the screen in pixels.
/// </summary>
public readonly record struct PixelCoordinates(double X, double Y)
{
    public static PixelCoordinates operator +(PixelCoordinates left, PixelCoordinates right) => new(left.X + right.X, left.Y + right.Y);

    public static PixelCoordinates operator -(PixelCoordinates left, PixelCoordinates right) => new(left.X - right.X, left.Y - right.Y);

    /// <summary>
    /// Dividing by zero does not throw; the components become infinity or NaN.
    /// </summary>
    public static PixelCoordinates operator /(PixelCoordinates point, double divisor) => new(point.X / divisor, point.Y / divisor);
}
