/*
 * Creates footer view models for the period sheet. Each one combines the services injected once
 * into this factory with the per-chart contexts passed to each Create call. The Export attribute
 * registers the factory under IChartFramePeriodFooterViewModelFactory, which is the type the sheet
 * view model takes.
 */
namespace Mobile.ViewModels.Chart.FullScreenChart.Sheet
{
	using System;
	using AlgoModel.Chart;
	using Chart.Settings.Period;
	using Commands.Navigation;
	using Core.Container;
	using Mobile.ViewModels.Services.Navigation;

	[Export(InstanceKind.PerDependency, typeof(IChartFramePeriodFooterViewModelFactory))]
	public class ChartFramePeriodFooterViewModelFactory : IChartFramePeriodFooterViewModelFactory
	{
		public ChartFramePeriodFooterViewModelFactory(
			INavigationCommandFactory navigationCommandFactory,
			INavigationService navigationService,
			Func<IChartFramePeriodContext, IChartJsonContext, IPeriodSelectorTabbedViewModel> periodSelectorTabbedViewModelFactory)
		{
			_navigationCommandFactory = navigationCommandFactory;
			_navigationService = navigationService;
			_periodSelectorTabbedViewModelFactory = periodSelectorTabbedViewModelFactory;
		}

		/// <summary>
		/// Each call returns a new, separate footer. The three contexts are forwarded unchanged, so
		/// the footer and the selector it opens act on the caller's chart.
		/// </summary>
		public IChartFramePeriodFooterViewModel Create(
			IThreadSafeChartContext threadSafeChartContext,
			IChartFramePeriodContext chartFramePeriodContext,
			IChartJsonContext chartJsonContext)
		{
			return new ChartFramePeriodFooterViewModel(
				threadSafeChartContext,
				chartFramePeriodContext,
				chartJsonContext,
				_navigationCommandFactory,
				_navigationService,
				_periodSelectorTabbedViewModelFactory);

		}
		
		private readonly INavigationCommandFactory _navigationCommandFactory;
		private readonly INavigationService _navigationService;
		private readonly Func<IChartFramePeriodContext, IChartJsonContext, IPeriodSelectorTabbedViewModel> _periodSelectorTabbedViewModelFactory;
	}
}
