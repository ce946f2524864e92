/*
 * Casts a double to decimal; NaN or out-of-range values throw OverflowException.
 */
namespace Core.Tools.Extensions;

public static class NumberExtensions
{
    public static decimal ToDecimal(this double value)
    {
        return (decimal)value;
    }
}
