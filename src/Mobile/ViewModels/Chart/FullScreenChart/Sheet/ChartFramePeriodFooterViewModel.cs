/*
 * Backs the footer button of the chart period sheet: its click command opens the tabbed period
 * selector and closes the sheet. The constructor wires the command to the click handler. The
 * handler builds the selector from the same period and JSON contexts the footer received, pushes
 * it through the navigation service and clears the selected sheet. Dispose releases the command
 * and keeps a flag only to log a repeated call.
 */
namespace Mobile.ViewModels.Chart.FullScreenChart.Sheet
{
	using System;
	using AlgoModel.Chart;
	using Base;
	using Base.Tabs;
	using Chart.Settings.Period;
	using Commands.Navigation;
	using Core.Tools.Application.Instrumentation.Log;
	using Mobile.ViewModels.Services.Navigation;

	public sealed class ChartFramePeriodFooterViewModel : ViewModel, IChartFramePeriodFooterViewModel
	{
		public ChartFramePeriodFooterViewModel(
			IThreadSafeChartContext threadSafeChartContext,
			IChartFramePeriodContext chartFramePeriodContext,
			IChartJsonContext chartJsonContext,
			INavigationCommandFactory navigationCommandFactory,
			INavigationService navigationService,
			Func<IChartFramePeriodContext, IChartJsonContext, IPeriodSelectorTabbedViewModel> periodSelectorTabbedViewModelFactory)
		{
			_chartFramePeriodContext = chartFramePeriodContext;
			_chartJsonContext = chartJsonContext;
			_threadSafeChartContext = threadSafeChartContext;
			_navigationService = navigationService;
			_periodSelectorTabbedViewModelFactory = periodSelectorTabbedViewModelFactory;
			// The command belongs to this instance and is released in Dispose.
			ClickCommand = navigationCommandFactory.Create(OnNavigationCommandClick);
		}

		#region Public properties

		public INavigationCommand ClickCommand { get; }

		#endregion

		#region Construction and Destruction

		public override void Dispose()
		{
			// A repeated call is logged as a developer error but does not return early, so the
			// command and base disposal run again.
			if (_isDisposed)
			{
				_logger.DevError("double dispose is prohibited for this item");
			}
			_isDisposed = true;
			ClickCommand.Dispose();
			base.Dispose();
		}

		#endregion
		
		#region Private methods

		private void OnNavigationCommandClick()
		{
			// A new selector is built on every click from the footer's own contexts. Its
			// initialization is started with default tab parameters before it is pushed.
			var viewModel = _periodSelectorTabbedViewModelFactory.Invoke(_chartFramePeriodContext, _chartJsonContext);
			viewModel.InitializeAsync(new TabbedViewModelInitParameters<PeriodSelectorTabKind>());
			_navigationService.Push(viewModel);

			// Switch chart screen to visible state;
			_threadSafeChartContext.SelectedSheetContext.SetValue(null);
		}

		#endregion

		#region Private fields

		private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(ChartFramePeriodFooterViewModel));

		private readonly IChartFramePeriodContext _chartFramePeriodContext;
		private readonly IChartJsonContext _chartJsonContext;
		private readonly INavigationService _navigationService;
		private readonly Func<IChartFramePeriodContext, IChartJsonContext, IPeriodSelectorTabbedViewModel> _periodSelectorTabbedViewModelFactory;
		private readonly IThreadSafeChartContext _threadSafeChartContext;
		private Boolean _isDisposed;

		#endregion
	}
}
