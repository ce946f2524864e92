/*
 * Exposes whether the chart's current main-thread symbol has hanging trendbar requests, and offers
 * a command that shows a warning dialog about them. HasHangingRequests is a calculated field that
 * is recomputed on three triggers: the provider's readiness changes, the status of the matching
 * symbol id changes, or the main-thread symbol is replaced. The constructor subscribes to those
 * events, and Dispose unsubscribes them and disposes the command, so each instance must be
 * disposed to release its handlers.
 */
namespace Mobile.ViewModels.Chart.Warnings;

[Export(InstanceKind.PerDependency, typeof(IMainThreadChartHangingRequestsWarningsViewModel))]
public sealed class MainThreadChartHangingRequestsWarningsViewModel
    : ViewModel,
      IMainThreadChartHangingRequestsWarningsViewModel
{
    /* Private Fields Declaration */
    private static readonly ILogger _logger = LoggerFactory.GetClassLogger();

    /// <summary>
    /// Taken from the chart context; its MainThreadSymbol is read again on every recalculation, so
    /// the result follows symbol replacement.
    /// </summary>
    private readonly IChartSymbolWrapper _chartContextSymbolWrapper;
    private readonly IDialogService _dialogService;
    private readonly IHangingTrendbarRequestsInfoProvider _hangingTrendbarRequestsInfoProvider;
    /// <summary>
    /// Caches the HasHangingRequests value; Refresh reruns CalculateHasHangingRequests and reports
    /// the change under the property name given at creation.
    /// </summary>
    private readonly ICalculatedField<bool> _hasHangingRequestsField;

    public MainThreadChartHangingRequestsWarningsViewModel(
        IChartContext chartContext,
        IDialogService dialogService,
        IHangingTrendbarRequestsInfoProvider hangingTrendbarRequestsInfoProvider)
    {
        _dialogService = dialogService;
        _hangingTrendbarRequestsInfoProvider = hangingTrendbarRequestsInfoProvider;
        _chartContextSymbolWrapper = chartContext.SymbolWrapper;

        ShowHangingRequestsDialogCommand = new AsyncMobileRelayCommand(ShowHangingRequestsDialog);

        // Created before the event subscriptions below, so any handler that fires already finds
        // the field in place.
        _hasHangingRequestsField = CalculatedFields.CreateCalculatedField(
            this,
            nameof(HasHangingRequests),
            CalculateHasHangingRequests);

        _hangingTrendbarRequestsInfoProvider.IsReadyChanged += OnHangingTrendBarRequestInfoProviderIsReadyChanged;
        _hangingTrendbarRequestsInfoProvider.StatusChanged += OnHangingRequestsStatusChanged;
        _chartContextSymbolWrapper.MainThreadReplaced += OnSymbolWrapperReplaced;
    }

    public bool HasHangingRequests => _hasHangingRequestsField.Value;

    public IMobileCommand ShowHangingRequestsDialogCommand { get; }

    private void OnSymbolWrapperReplaced()
    {
        _hasHangingRequestsField.Refresh();
    }

    /// <summary>
    /// Status changes for other symbols are ignored. If no main-thread symbol is set, the nullable
    /// comparison is false and nothing is refreshed.
    /// </summary>
    private void OnHangingRequestsStatusChanged(long symbolId)
    {
        if (symbolId == _chartContextSymbolWrapper.MainThreadSymbol?.Id)
        {
            _hasHangingRequestsField.Refresh();
        }
    }

    private void OnHangingTrendBarRequestInfoProviderIsReadyChanged()
    {
        _hasHangingRequestsField.Refresh();
    }

    /// <summary>
    /// Returns false until the provider is ready, and also when there is no main-thread symbol;
    /// only in the remaining case is the provider asked about that symbol's id.
    /// </summary>
    private bool CalculateHasHangingRequests()
    {
        if (!_hangingTrendbarRequestsInfoProvider.IsReady)
        {
            return false;
        }

        var mainSymbolId = _chartContextSymbolWrapper.MainThreadSymbol?.Id;
        return mainSymbolId != null && _hangingTrendbarRequestsInfoProvider.HasHangingRequests(mainSymbolId.Value);
    }

    /// <summary>
    /// The positive button is the send-troubleshooting-info option, and choosing it writes an
    /// error-level log entry; OK or any other result does nothing more.
    /// </summary>
    private async Task ShowHangingRequestsDialog()
    {
        var result = await _dialogService.ShowDialogAsync(
            MobileStrings.MainThreadChartHangingRequestsWarning_Title,
            MobileStrings.MainThreadChartHangingRequestsWarning_FailedToLoadTrendbarsPleaseCheckYourInternetConnection,
            MobileStrings.MainThreadChartHangingRequestsWarning_SendTroubleshootingInfo,
            MobileStrings.OK);

        if (result.SucceededWith(DialogButton.Positive))
        {
            _logger.Error("Troubleshooting information");
        }
    }

    /// <summary>
    /// Detaches the same three handlers attached in the constructor, then disposes the command and
    /// the base.
    /// </summary>
    public override void Dispose()
    {
        _hangingTrendbarRequestsInfoProvider.IsReadyChanged -= OnHangingTrendBarRequestInfoProviderIsReadyChanged;
        _hangingTrendbarRequestsInfoProvider.StatusChanged -= OnHangingRequestsStatusChanged;
        _chartContextSymbolWrapper.MainThreadReplaced -= OnSymbolWrapperReplaced;
        
        ShowHangingRequestsDialogCommand.Dispose();

        base.Dispose();
    }
}
