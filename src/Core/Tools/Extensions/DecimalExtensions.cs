/*
 * Converts a double to its absolute decimal value; NaN, infinity or out-of-range values throw
 * OverflowException.
 */
using System;

namespace Core.Tools.Extensions;

public static class DecimalExtensions
{
    public static decimal ToAbsDecimal(this double value)
    {
        return Math.Abs((decimal)value);
    }
}
