/*
 * Holds a color as four byte channels and gives it value equality. Two instances are equal only
 * when all four channels match and both have exactly the same runtime type, so a subclass instance
 * never equals a base instance.
 */
using System;

namespace Mobile.Domain.Persistence
{
	public class ColorMemento
	{
		public byte A { get; set; }

		public byte B { get; set; }

		public byte R { get; set; }

		public byte G { get; set; }

		private bool Equals(ColorMemento other)
		{
			return A == other.A && B == other.B && R == other.R && G == other.G;
		}

		public override bool Equals(Object? obj)
		{
			if (ReferenceEquals(null, obj))
			{
				return false;
			}
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			if (obj.GetType() != GetType())
			{
				return false;
			}
			return Equals((ColorMemento) obj);
		}

		/// <summary>
		/// Each step multiplies by 397 and XORs in the next channel, and unchecked lets overflow
		/// wrap. A byte hashes to its own value, so A=1 with B=R=G=0 gives 1, then 397, then
		/// 157609, then 157609*397.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				var hashCode = A.GetHashCode();
				hashCode = (hashCode * 397) ^ B.GetHashCode();
				hashCode = (hashCode * 397) ^ R.GetHashCode();
				hashCode = (hashCode * 397) ^ G.GetHashCode();
				return hashCode;
			}
		}

		/// <summary>
		/// The static object.Equals returns true when both sides are null and false when only one
		/// is; otherwise it calls the override above.
		/// </summary>
		public static bool operator ==(ColorMemento? left, ColorMemento? right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(ColorMemento left, ColorMemento right)
		{
			return !Equals(left, right);
		}
	}
}
