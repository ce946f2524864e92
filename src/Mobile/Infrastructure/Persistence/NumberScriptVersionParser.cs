/*
 * Decodes a legacy combined integer into a ScriptVersion. The digit layout depends on the
 * magnitude of the number.
 */
using System;

namespace Mobile.Infrastructure.Persistence
{
    public static class NumberScriptVersionParser
    {
        public static ScriptVersion BuildFromCombinedNumber(int combinedNumber)
        {
            // Anything above five digits is rejected outright.
            if (combinedNumber > 99999)
            {
                throw new InvalidOperationException($"{nameof(ScriptVersion)} does not support building from {combinedNumber}");
            }

            int scriptMajor;
            int scriptMinor;
            int scriptNumber;

            // Five-digit layout: 12345 gives major 1, minor 23, script 45.
            if (combinedNumber > 9999)
            {
                scriptMajor = combinedNumber / 10000;
                scriptMinor = combinedNumber % 10000 / 100;
                scriptNumber = combinedNumber % 10000 % 100;
            }
            else if (combinedNumber < 1000)
            {
                // Below 1000 the whole value is the script number: 742 gives (0, 0, 742). Negative
                // input also lands here.
                return ScriptVersion.BuildFrom(0, 0, combinedNumber);
            }
            else
            {
                // Four-digit layout gives major only one digit: 1234 gives major 1, minor 2,
                // script 34.
                scriptMajor = combinedNumber / 1000;
                scriptMinor = combinedNumber % 1000 / 100;
                scriptNumber = combinedNumber % 100;
            }

            try
            {
                // Any failure from BuildFrom is rethrown with the offending number in the message,
                // keeping the original as the inner exception.
                return ScriptVersion.BuildFrom(scriptMajor, scriptMinor, scriptNumber);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException($"{nameof(ScriptVersion)} does not support building from {nameof(combinedNumber)}: {combinedNumber}", ex);
            }
        }
    }
}
