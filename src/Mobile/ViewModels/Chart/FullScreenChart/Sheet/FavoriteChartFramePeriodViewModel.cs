/*
 * Represents one favourite period in the sheet. Clicking it makes that period the chart's current
 * one, closes the sheet and may switch the plot type. IsSelected is computed on each read by
 * comparing the context's period with this entry's. The constructor subscribes to the context's
 * main-thread update event so bindings are told to re-read it. Dispose removes that subscription
 * and releases the click command.
 */
namespace Mobile.ViewModels.Chart.FullScreenChart.Sheet
{
	using System;
	using AlgoModel.Chart;
	using Base;
	using Commands;
	using Core.Binding.Core;
	using Domain.ChartFrames;

	public sealed class FavoriteChartFramePeriodViewModel : ViewModel, IFavoriteChartFramePeriodViewModel
	{
		public FavoriteChartFramePeriodViewModel(
			IThreadSafeChartContext threadSafeChartContext,
			ChartFramePeriod chartFramePeriod,
			IMobileRelayCommandFactory mobileRelayCommandFactory,
			IIsChartFramePeriodChangedToHeikinAshiService isChartFramePeriodChangedToHeikinAshiService,
			IChartFramePeriodContext chartFramePeriodContext)
		{
			ChartFramePeriod = chartFramePeriod;
			_threadSafeChartContext = threadSafeChartContext;
			_isChartFramePeriodChangedToHeikinAshiService = isChartFramePeriodChangedToHeikinAshiService;
			_chartFramePeriodContext = chartFramePeriodContext;
			ClickCommand = mobileRelayCommandFactory.Create(ApplyChartFramePeriod, isVisible: true);
			_chartFramePeriodContext.UpdatedInMainThread += OnChartFramePeriodContextUpdated;
		}

		#region Public properties

		public ChartFramePeriod ChartFramePeriod { get; }

		public IMobileCommand ClickCommand { get; }

		public String Title => ChartFramePeriod.ToShortName();

		public Boolean IsSelected => _chartFramePeriodContext.ChartFramePeriod == ChartFramePeriod;

		#endregion

		#region Construction and Destruction

		public override void Dispose()
		{
			// Without this the context's event would keep referencing this instance after
			// disposal.
			_chartFramePeriodContext.UpdatedInMainThread -= OnChartFramePeriodContextUpdated;
			ClickCommand.Dispose();
			base.Dispose();
		}

		#endregion

		#region Private methods

		private void ApplyChartFramePeriod()
		{
			// The old period is captured before the assignment so the service can judge the change
			// from old to new.
			var previousValue = _chartFramePeriodContext.ChartFramePeriod;
			_chartFramePeriodContext.ChartFramePeriod = ChartFramePeriod;
			// Switch chart screen to visible state;
			_threadSafeChartContext.SelectedSheetContext.SetValue(null);

			// The plot type is forced to HeikinAshi only when the service reports a change to
			// Heikin Ashi; otherwise it is left as it was.
			if (_isChartFramePeriodChangedToHeikinAshiService.IsChartFramePeriodChangedToHeikinAshi(
				previousValue,
				ChartFramePeriod))
			{
				_threadSafeChartContext.ChartPlotTypeContext.SetValue(
					Domain.Chart.ChartPlotType.HeikinAshi);
			}
		}

		private void OnChartFramePeriodContextUpdated()
		{
			RaisePropertyChanged(nameof(IsSelected));
		}

		#endregion

		#region Private fields

		private readonly IChartFramePeriodContext _chartFramePeriodContext;
		private readonly IIsChartFramePeriodChangedToHeikinAshiService _isChartFramePeriodChangedToHeikinAshiService;
		private readonly IThreadSafeChartContext _threadSafeChartContext;
		#endregion
	}
}
