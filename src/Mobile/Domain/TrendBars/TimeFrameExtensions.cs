/*
 * Converts chart time frames to minutes and orders them by length.
 */
using System;

namespace Mobile.Domain.TrendBars;

public static class TimeFrameExtensions
{
    public static int ToMinutes(this TimeFrame timeFrame)
    {
        // Fixed table: for example, H4 is 4 × 60 = 240 and W1 is 7 × 1440 = 10080. Any other value
        // throws ArgumentOutOfRangeException.
        return timeFrame switch
        {
            TimeFrame.M1 => 1,
            TimeFrame.M5 => 5,
            TimeFrame.M15 => 15,
            TimeFrame.M30 => 30,
            TimeFrame.H1 => 60,
            TimeFrame.H4 => 240,
            TimeFrame.D1 => 1440,
            TimeFrame.W1 => 10080,
            _ => throw new ArgumentOutOfRangeException(nameof(timeFrame), timeFrame, null)
        };
    }

    /// <summary>
    /// Orders time frames by their length.
    /// </summary>
    public static int CompareByMinutesTo(this TimeFrame timeFrame, TimeFrame other)
    {
        // The sign follows the minutes: M30 against H1 compares 30 with 60 and gives a negative
        // number.
        return timeFrame.ToMinutes().CompareTo(other.ToMinutes());
    }
}
