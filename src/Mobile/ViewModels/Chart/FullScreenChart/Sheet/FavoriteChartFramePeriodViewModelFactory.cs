/*
 * Creates one favourite period view model per call. Each pairs the command factory and Heikin Ashi
 * service injected here with the period and contexts the sheet supplies.
 */
namespace Mobile.ViewModels.Chart.FullScreenChart.Sheet
{
	using AlgoModel.Chart;
	using Commands;
	using Core.Container;
	using Domain.ChartFrames;

	[Export(InstanceKind.PerDependency, typeof(IFavoriteChartFramePeriodViewModelFactory))]
	public sealed class FavoriteChartFramePeriodViewModelFactory : IFavoriteChartFramePeriodViewModelFactory
	{
		public FavoriteChartFramePeriodViewModelFactory(
			IMobileRelayCommandFactory mobileRelayCommandFactory,
			IIsChartFramePeriodChangedToHeikinAshiService isChartFramePeriodChangedToHeikinAshiService)
		{
			_mobileRelayCommandFactory = mobileRelayCommandFactory;
			_isChartFramePeriodChangedToHeikinAshiService = isChartFramePeriodChangedToHeikinAshiService;
		}
		
		/// <summary>
		/// Each call returns a new instance, which stays subscribed to the given period context
		/// until it is disposed.
		/// </summary>
		public IFavoriteChartFramePeriodViewModel Create(
			ChartFramePeriod chartFramePeriod,
			IThreadSafeChartContext threadSafeChartContext,
			IChartFramePeriodContext chartFramePeriodContext)
		{
			// The constructor's argument order differs from Create's parameters: the chart context
			// comes first and the period second.
			return new FavoriteChartFramePeriodViewModel(
				threadSafeChartContext,
				chartFramePeriod,
				_mobileRelayCommandFactory,
				_isChartFramePeriodChangedToHeikinAshiService,
				chartFramePeriodContext);
		}
		
		private readonly IIsChartFramePeriodChangedToHeikinAshiService _isChartFramePeriodChangedToHeikinAshiService;
		private readonly IMobileRelayCommandFactory _mobileRelayCommandFactory;
	}
}
