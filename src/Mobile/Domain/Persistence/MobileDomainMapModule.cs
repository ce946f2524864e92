/*
 * Tells the mapping setup which map class handles each persisted memento type: chart, plugin,
 * OAuth token and favourite period state.
 */
using Core.Mapper.Configuration;
using Mobile.Domain.Chart;
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Plugin;

namespace Mobile.Domain.Persistence
{
	public class MobileDomainMapModule : MapModule
	{
		public MobileDomainMapModule()
		{
			// Each entry pairs a memento type with a factory lambda, so a map object is built only
			// when the factory is invoked. A new persisted type needs its own pair added here.
			Register<ChartTutorialMemento>(() => new ChartTutorialMementoMap());
			Register<ChartDrawingsSetUpSwitcherMemento>(() => new ChartDrawingsSetUpSwitcherMementoMap());
			Register<PluginsMemento>(() => new PluginsMementoMap());
			Register<PluginSettingsMemento>(() => new PluginSettingsMementoMap());
			Register<OAuthTokenMemento>(() => new OAuthTokenMementoMap());
			Register<FavoriteChartFramePeriodsMemento>(() => new FavoriteChartFramePeriodsMementoMap());
			Register<ChartFramePeriodMemento>(() => new ChartFramePeriodMementoMap());
		}
	}
}
