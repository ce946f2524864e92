/*
 * Orders storage layout versions by major, then minor, then script number. Instances come only
 * from BuildFrom, which throws ArgumentOutOfRangeException for a part outside the range. Because
 * this is a record, two versions with the same three parts are equal, so the comparison operators
 * agree with equality.
 */
using System;

namespace Mobile.Infrastructure.Persistence
{
    /// <summary>
    /// The version of the storage layout: the version of the last migration script applied. Each
    /// part is 0 to 999.
    /// </summary>
    public sealed record ScriptVersion : IComparable<ScriptVersion>
    {
        private const int MaxPart = 999;

        private ScriptVersion(int major, int minor, int scriptNumber)
        {
            Major = major;
            Minor = minor;
            ScriptNumber = scriptNumber;
        }

        public int Major { get; }
        public int Minor { get; }
        public int ScriptNumber { get; }

        public static ScriptVersion BuildFrom(int major, int minor, int scriptNumber)
        {
            CheckPart(major, nameof(major));
            CheckPart(minor, nameof(minor));
            CheckPart(scriptNumber, nameof(scriptNumber));
            return new ScriptVersion(major, minor, scriptNumber);
        }

        /// <summary>
        /// Any version is greater than null. For example, 1.2.10 against 1.3.0 finds equal majors
        /// and then minors 2 &lt; 3, so it returns a negative value without looking at the script
        /// numbers.
        /// </summary>
        public int CompareTo(ScriptVersion other)
        {
            if (other is null)
            {
                return 1;
            }

            var major = Major.CompareTo(other.Major);

            if (major != 0)
            {
                return major;
            }

            var minor = Minor.CompareTo(other.Minor);
            return minor != 0 ? minor : ScriptNumber.CompareTo(other.ScriptNumber);
        }

        /// <summary>
        /// A null left operand throws NullReferenceException, while a null right operand counts as
        /// smaller.
        /// </summary>
        public static bool operator >(ScriptVersion left, ScriptVersion right) => left.CompareTo(right) > 0;

        public static bool operator <(ScriptVersion left, ScriptVersion right) => left.CompareTo(right) < 0;

        private static void CheckPart(int value, string name)
        {
            if (value < 0 || value > MaxPart)
            {
                throw new ArgumentOutOfRangeException(name, value, $"A script version part is 0 to {MaxPart}");
            }
        }
    }
}
