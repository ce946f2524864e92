/*
 * Creates the chart's hanging-requests warnings view model on the main thread and disposes it
 * there too. The constructor queues the creation through the dispatcher with a private
 * cancellation token, so MainThreadViewModel stays null until that work runs. Dispose cancels the
 * token, then queues disposal with no token so that step cannot itself be cancelled.
 */
namespace Mobile.ViewModels.Chart.Warnings;

using System;
using Core.Container;
using Context;
using Core.Tools.Cancellation;
using Core.Tools.Threading.Dispatcher;

[Export(InstanceKind.Single, typeof(IUIThreadChartHangingRequestsWarningsViewModel))]
public sealed class UIThreadChartHangingRequestsWarningsViewModel : IUIThreadChartHangingRequestsWarningsViewModel
{
	public UIThreadChartHangingRequestsWarningsViewModel(
		IChartContext chartContext,
		Func<IChartContext, IMainThreadChartHangingRequestsWarningsViewModel> mainThreadChartHangingRequestsWarningsViewModelFactory,
		IPrivateCancellationTokenFactory privateCancellationTokenFactory,
		IMainThreadDispatcher mainThreadDispatcher)
	{
		_chartContext = chartContext;
		_mainThreadChartHangingRequestsWarningsViewModelFactory = mainThreadChartHangingRequestsWarningsViewModelFactory;
		_mainThreadDispatcher = mainThreadDispatcher;
		// Only the public token is handed to the dispatcher; cancelling stays with this class.
		_privateCancellationToken = privateCancellationTokenFactory.Create();
		
		_mainThreadDispatcher.ExecuteAsync(
			InitializeMainThreadViewModel,
			nameof(UIThreadChartHangingRequestsWarningsViewModel) + "."
			+ nameof(InitializeMainThreadViewModel),
			DispatcherPriority.Normal,
			_privateCancellationToken.PublicToken);
	}

	/// <summary>
	/// Written only by the dispatched initialization, so it reads null until that has run.
	/// </summary>
	public IMainThreadChartHangingRequestsWarningsViewModel? MainThreadViewModel { get; private set; }

	public void Dispose()
	{
		// Cancelling first lets the dispatcher drop an initialization that is still queued, which
		// is why DisposeInMainThread accepts a null view model.
		_privateCancellationToken.Cancel();

		_mainThreadDispatcher.ExecuteAsync(
			DisposeInMainThread,
			nameof(UIThreadChartHangingRequestsWarningsViewModel) + "."
			+ nameof(DisposeInMainThread),
			DispatcherPriority.Normal,
			PublicCancellationToken.None);
	}

	private void InitializeMainThreadViewModel()
	{
		MainThreadViewModel = _mainThreadChartHangingRequestsWarningsViewModelFactory(_chartContext);
	}

	private void DisposeInMainThread()
	{
		MainThreadViewModel?.Dispose();
	}

	private readonly IChartContext _chartContext;
	private readonly Func<IChartContext, IMainThreadChartHangingRequestsWarningsViewModel> _mainThreadChartHangingRequestsWarningsViewModelFactory;
	private readonly IMainThreadDispatcher _mainThreadDispatcher;
	private readonly IPrivateCancellationToken _privateCancellationToken;
}
