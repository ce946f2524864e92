/*
 * Maps the four channels under the names Alpha, Blue, Red and Green instead of the one-letter
 * property names.
 */
using Core.Mapper.Configuration;

namespace Mobile.Domain.Persistence
{
	public class ColorMementoMap : ClassMap<ColorMemento>
	{
		public ColorMementoMap()
		{
			Map(x => x.A, (x, value) => x.A = value, "Alpha");
			Map(x => x.B, (x, value) => x.B = value, "Blue");
			Map(x => x.R, (x, value) => x.R = value, "Red");
			Map(x => x.G, (x, value) => x.G = value, "Green");
		}
	}
}
