/*
 * Keeps one optional delegate for each chart-settings operation and forwards calls from the Handle
 * and Post methods to whichever delegate is currently set. Register methods store a delegate,
 * replacing any earlier one, and Unregister methods set it back to null. Each forwarding method
 * first checks for a missing delegate and then catches anything the delegate throws, so no
 * exception leaves this class. Instead the caller gets a failure result, a null or a plain return,
 * depending on the method, and the problem is written to the log. A call made before registration
 * or after unregistration takes the same missing-delegate path.
 */
using Core.Container;
using Core.Tools.Application.Instrumentation.Log;

namespace Mobile.Domain.Chart.Settings;

/// <summary>
/// Mediator for chart settings communication between page and webview
/// </summary>
[Export(InstanceKind.Single, typeof(IChartSettingsMediator))]
public class ChartSettingsMediator : IChartSettingsMediator
{
    private readonly ILogger _logger = LoggerFactory.GetClassLogger("ChartSettingsMediator");
    /// <summary>
    /// Each delegate field holds at most one handler, and null means none is registered for that
    /// operation.
    /// </summary>
    private Func<ChartSettingsRootDto>? _getChartSettingsHandler;
    private Action? _goToChartColorHandler;
    private Action<ChartSettingsRootDto>? _postChartSettingsHandler;


    private Func<WebViewChartColorsJson, WebViewActionResult>? _setChartColorsHandler;
    private Func<ChartSettingsRootDto, WebViewActionResult>? _setChartSettingsHandler;

    #region IChartSettingsMediator Implementation

    public void RegisterSetChartColorsHandler(
        Func<WebViewChartColorsJson, WebViewActionResult> handler)
    {
        // A second registration overwrites the first without a warning, so only the latest handler
        // receives calls.
        _setChartColorsHandler = handler;
        _logger.Info("Chart colors handler registered");
    }

    public void RegisterGoToChartColorHandler(Action handler)
    {
        _goToChartColorHandler = handler;
        _logger.Info("Go to chart color handler registered");
    }

    public void UnregisterSetChartSettingsHandler()
    {
        // After this, HandleSetChartSettings returns a failure result instead of calling anything.
        _setChartSettingsHandler = null;
        _logger.Info("Chart settings handler unregistered");
    }

    public void UnregisterGetChartSettingsHandler()
    {
        // After this, HandleGetChartSettings returns null, and PostChartSettings with null
        // settings posts nothing.
        _getChartSettingsHandler = null;
        _logger.Info("Get chart settings handler unregistered");
    }

    public void UnregisterPostChartSettingsHandler()
    {
        _postChartSettingsHandler = null;
        _logger.Info("Post chart settings handler unregistered");
    }

    public void UnregisterGoToChartColorHandler()
    {
        _goToChartColorHandler = null;
        _logger.Info("Go to chart color handler unregistered");
    }

    #endregion


    public WebViewActionResult HandleSetChartSettings(ChartSettingsRootDto settings)
    {
        // A missing handler is reported as a failure result rather than an exception, so the
        // caller always receives a WebViewActionResult.
        if (_setChartSettingsHandler == null)
        {
            _logger.DevError("No chart settings handler registered");
            return WebViewActionResult.Failure("No chart settings handler registered");
        }

        try
        {
            // The handler's own result, whether success or failure, is passed back unchanged.
            return _setChartSettingsHandler(settings);
        }
        catch (Exception ex)
        {
            _logger.DevError($"Error handling chart settings: {ex.Message}");
            // Only the exception message goes into the failure result and the log, and the stack
            // trace is dropped.
            return WebViewActionResult.Failure($"Error handling chart settings: {ex.Message}");
        }
    }

    public ChartSettingsRootDto? HandleGetChartSettings()
    {
        if (_getChartSettingsHandler == null)
        {
            _logger.DevError("No get chart settings handler registered");
            // Null is returned both when no handler exists and when the handler throws, so a
            // caller cannot tell the two cases apart except from the log.
            return null;
        }

        try
        {
            return _getChartSettingsHandler();
        }
        catch (Exception ex)
        {
            _logger.DevError($"Error handling get chart settings: {ex.Message}");
            return null;
        }
    }

    public void HandleGoToChartColor()
    {
        if (_goToChartColorHandler == null)
        {
            _logger.DevError("No go to chart color handler registered");
            return;
        }

        try
        {
            _goToChartColorHandler();
        }
        catch (Exception ex)
        {
            // The exception is logged and swallowed, so the caller gets no signal that navigation
            // failed.
            _logger.DevError($"Error handling get chart settings: {ex.Message}");
        }
    }

    /// <summary>
    ///     Posts the given chart settings, or the current ones when none are given, to the registered post handler
    /// </summary>
    public void PostChartSettings(ChartSettingsRootDto settings)
    {
        _logger.Info("Posting chart settings directly");

        if (_postChartSettingsHandler == null)
        {
            _logger.DevError("No post chart settings handler registered");
            return;
        }

        try
        {
            // Without given settings the posted value comes from the registered get handler. When
            // that handler is missing or fails, null comes back and nothing is posted. Get handler
            // failures are already caught inside HandleGetChartSettings, so the catch below only
            // sees exceptions from the post handler.
            var currentSettings = settings ?? HandleGetChartSettings();
            // When both the given settings and the get handler's result are null, the post handler
            // is not called at all.
            if (currentSettings != null) _postChartSettingsHandler(currentSettings);
        }
        catch (Exception ex)
        {
            _logger.DevError($"Error posting chart settings: {ex.Message}");
        }
    }

    public void HandleSetChartColor(WebViewChartColorsJson chartColors)
    {
        _logger.Info("Set chart color");

        if (_setChartColorsHandler == null)
        {
            _logger.DevError("No chart colors handler registered");
            return;
        }

        try
        {
            // The colors handler's WebViewActionResult is discarded, so a failure it returns goes
            // unlogged, and only thrown exceptions reach the catch below.
            _setChartColorsHandler?.Invoke(chartColors);
        }
        catch (Exception ex)
        {
            _logger.DevError($"Error handling chart settings: {ex.Message}");
        }
    }

    /// <summary>
    ///     Handler registration methods
    /// </summary>
    public void RegisterSetChartSettingsHandler(
        Func<ChartSettingsRootDto, WebViewActionResult> handler)
    {
        _setChartSettingsHandler = handler;
        _logger.Info("Chart settings handler registered");
    }

    public void RegisterGetChartSettingsHandler(Func<ChartSettingsRootDto> handler)
    {
        _getChartSettingsHandler = handler;
        _logger.Info("Get chart settings handler registered");
    }

    public void RegisterPostChartSettingsHandler(Action<ChartSettingsRootDto> handler)
    {
        // Replaces any earlier post handler, and PostChartSettings sends to this one from then on.
        _postChartSettingsHandler = handler;
        _logger.Info("Post chart settings handler registered");
    }
}
