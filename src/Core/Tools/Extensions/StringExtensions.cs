namespace Core.Tools.Extensions;

public static class StringExtensions
{
    public static bool IsNullOrEmpty(this string value)
    {
        return string.IsNullOrEmpty(value);
    }

    /// <summary>
    /// True when the text has a character other than white space.
    /// </summary>
    public static bool HasChars(this string value)
    {
        return !string.IsNullOrWhiteSpace(value);
    }

    public static string Format(this string format, params object[] args)
    {
        return string.Format(format, args);
    }
}
