/*
 * Helpers that write a ScriptVersion into a storage entry and format it for log output.
 */
using Core.Mapper;

namespace Mobile.Infrastructure.Persistence
{
    public static class ScriptVersionExtensions
    {
        public static DynamicVariantType ToDynamicVariantType(this ScriptVersion scriptVersion)
        {
            // The legacy combined Number is written alongside the separate parts, so both forms
            // read back consistently.
            var number = BuildNumber(scriptVersion.Major, scriptVersion.Minor, scriptVersion.ScriptNumber);
            var dynamicVariantType = new DynamicVariantType();
            dynamicVariantType.Add("Number", number);
            dynamicVariantType.Add("Major", scriptVersion.Major);
            dynamicVariantType.Add("Minor", scriptVersion.Minor);
            dynamicVariantType.Add("ScriptNumber", scriptVersion.ScriptNumber);
            return dynamicVariantType;
        }

        public static int BuildNumber(int major, int minor, int scriptNumber)
        {
            checked
            {
                // checked makes an overflow throw OverflowException instead of wrapping. For
                // example, (1, 2, 3) gives 10000 + 200 + 3 = 10203.
                return major * 10000 + minor * 100 + scriptNumber;
            }
        }

        public static string FormatForLog(this ScriptVersion scriptVersion)
        {
            // Produces, for example, "(1, 2, 3)".
            return $"({scriptVersion.Major}, {scriptVersion.Minor}, {scriptVersion.ScriptNumber})";
        }
    }
}
