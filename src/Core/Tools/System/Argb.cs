namespace Core.Tools.System;

/// <summary>
/// A colour as alpha, red, green and blue bytes.
/// </summary>
public readonly record struct Argb(byte A, byte R, byte G, byte B)
{
    public static Argb From(byte a, byte r, byte g, byte b)
    {
        return new Argb(a, r, g, b);
    }
}
