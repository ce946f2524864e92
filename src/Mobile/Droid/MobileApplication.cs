/*
 * Hosts the whole app on the Android side. The constructor builds a StrongInject container from
 * the registration modules plus the host's objects, and Get<T> resolves services for the host.
 * Start brings up the two dispatcher threads, creates the core repositories on those threads and
 * connects to the servers. Dispose tears everything down in reverse. Start must run before
 * anything needs the dispatchers, but Dispose works whether or not Start ran.
 */
using System;
using System.Threading.Tasks;
using Core.Tools.Application.Instrumentation;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Application.Instrumentation.Performance.Trackers;
using Core.Tools.Threading;
using Core.Tools.Threading.Dispatcher;
using Mobile.Domain.AgreementConfirmation;
using Mobile.Domain.Analytic;
using Mobile.Domain.Partner;
using Mobile.Domain.Application.Configuration;
using Mobile.Domain.CId.Authentication;
using Mobile.Domain.Connection;
using Mobile.Domain.Persistence;
using Mobile.Domain.Plugin;
using Mobile.Domain.Account;
using Mobile.Domain.Application.Ready;
using Mobile.Domain.EconomicCalendar;
using Mobile.Domain.Time;
using Mobile.Infrastructure.Conversion;
using Mobile.Infrastructure.Partner;
using Mobile.Infrastructure.WebView;
using Mobile.ViewModels.Notifications;
using Mobile.ViewModels.Services.Advertising;
using Mobile.Domain.Repositories.Account;
using Mobile.Domain.Symbols;
using Mobile.Domain.Symbols.MarketDepth.Cached;
using Mobile.Domain.Symbols.Quotes;
using Mobile.Domain.Trading.Orders;
using Mobile.ViewModels.Chart.Trades.PendingOrders;
using Mobile.ViewModels.Chart.Trades.Positions.Protection;
using Mobile.Domain.TrendBars;
using Mobile.Domain.Chart;
using Mobile.Domain.Chart.Settings;
using Mobile.ViewModels.Chart.Colors.Schemes;
using Mobile.ViewModels.Chart.Drawings.DrawingModels.RiskReward;
using Mobile.ViewModels.Chart.Drawings.DrawingModels.Text;
using Mobile.ViewModels.Chart.Context;
using Mobile.ViewModels.Chart.FullScreenChart.Sheet;
using Mobile.ViewModels.Chart.Symbol;
using Mobile.ViewModels.Chart.Warnings;
using Mobile.Infrastructure.Connection;
using Mobile.ViewModels.AgreementConfirm;
using Mobile.ViewModels.Chart.FullScreenChart.Alerts;
using Mobile.ViewModels.Controls.AddPlugin;
using Mobile.ViewModels.Dialogs;
using Mobile.ViewModels.Services.Browser;
using Mobile.ViewModels.Services.Navigation;
using Mobile.AlgoModel.Chart;
using Mobile.Domain.Context;
using Mobile.ViewModels.Apps.TradeApp.SymbolOverview.MainTab;
using StrongInject;

namespace Mobile.Droid
{
    /// <summary>
    /// The app as the phone starts it: it owns the container of every part and the two app threads.
    /// The host hands in the settings and the platform's services.
    /// </summary>
    public sealed partial class MobileApplication : IDisposable
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(MobileApplication));

        /// <summary>
        /// Both dispatchers are created here but started only by Start. They are handed to the
        /// container as instances, so every service that asks for IMainThreadDispatcher or
        /// IUIThreadDispatcher gets these objects.
        /// </summary>
        private readonly SingleThreadDispatcher _mainThreadDispatcher = new(ThreadKind.Main);
        private readonly SingleThreadDispatcher _uiThreadDispatcher = new(ThreadKind.UserInterface);
        private readonly MobileContainer _container;
        /// <summary>
        /// Set once Start has started the threads; Dispose reads it to choose where to dispose the
        /// container.
        /// </summary>
        private bool _isStarted;

        /// <param name="settings">The server end points and the data folder.</param>
        /// <param name="analyticService">The platform's analytics backend.</param>
        /// <param name="browserService">The phone's browser.</param>
        /// <param name="dialogPresenter">The platform's dialogs.</param>
        public MobileApplication(ApplicationSettings settings, IAnalyticService analyticService,
            IBrowserService browserService, IDialogPresenter dialogPresenter)
        {
            // Only builds the container. Services are created on first resolve, which Start relies
            // on to create some of them on a chosen thread.
            _container = new MobileContainer(settings, analyticService, browserService, dialogPresenter,
                _mainThreadDispatcher, _uiThreadDispatcher);
        }

        /// <summary>
        /// One of the app's services, for the host to work the app through.
        /// </summary>
        public T Get<T>() where T : class
        {
            // The cast through object turns the generic request into the matching IContainer<T>
            // interface. A type missing from MobileContainer's interface list fails this cast with
            // InvalidCastException at run time. Only the resolved Value is returned.
            return ((IContainer<T>)(object)_container).Resolve().Value;
        }

        /// <summary>
        /// Starts the app threads, loads the saved settings, sets the app-wide services going,
        /// connects to both servers and logs in when a token is stored. Completes when that is
        /// done; a server that can not be reached leaves the app running without it.
        /// </summary>
        public async Task Start()
        {
            // The threads start first because the ExecuteAsync calls below need running
            // dispatchers. _isStarted is set before any later step can throw, so Dispose still
            // goes through the UI thread.
            _mainThreadDispatcher.Start();
            _uiThreadDispatcher.Start();
            _isStarted = true;
            // The static test-tools switch is set from the build configuration before the services
            // below are created.
            TestTools.AreEnabled = Get<IBuildConfiguration>().ShowTestTools;
            // Saved state is loaded on the calling thread, before any of the repositories below
            // are created.
            Get<IPersistenceService>().Load();
            // The results are discarded: resolving these singletons here creates them on the main
            // dispatcher thread. Awaiting keeps the order, so this batch finishes before the UI
            // batch starts.
            await _mainThreadDispatcher.ExecuteAsync(() =>
            {
                Get<ISymbolRepository>();
                Get<IAccountsFromAllBrokersRepository>();
                Get<ICurrentTraderAccountProvider>();
                Get<IOrderRepository>();
                Get<ITimeService>();
                Get<ICurrentAccountAccessRevokeMonitor>();
            }, nameof(Start));
            // These two are created on the UI thread, the same thread on which Dispose later
            // disposes the container.
            await _uiThreadDispatcher.ExecuteAsync(() =>
            {
                Get<IPluginRepository>();
                Get<IAgreementConfirmationRepository>();
            }, nameof(Start));

            // The account server connection starts without being awaited, so both connections run
            // at once. If it takes 2 s and the trading server takes 3 s, both are done after about
            // 3 s rather than 5.
            var cIdConnected = ConnectAsync(Get<CIdCommunicator>().ConnectAsync, "account server");
            await ConnectAsync(Get<ServerCommunicator>().ConnectAsync, "trading server");

            // ConnectAsync never throws, so a failed connection gives false and skips login; login
            // also needs a stored token. An exception from LogInAsync is not caught here and
            // faults the task that Start returns.
            if (await cIdConnected && Get<IOAuthTokenStorage>().Token != null)
            {
                await Get<CIdLoginService>().LogInAsync();
            }
        }

        /// <summary>
        /// Stops the app's services, on the UI thread where its repositories live, and its threads.
        /// </summary>
        public void Dispose()
        {
            if (_isStarted)
            {
                // Wait blocks the caller until the UI thread has disposed the container, so the
                // dispatchers are still running while that happens.
                _uiThreadDispatcher.ExecuteAsync(_container.Dispose, nameof(Dispose)).Wait();
            }
            else
            {
                // Start never ran, so the UI dispatcher is not running and the container is
                // disposed on the calling thread.
                _container.Dispose();
            }

            // The dispatchers go last, once the container no longer needs them.
            _mainThreadDispatcher.Dispose();
            _uiThreadDispatcher.Dispose();
        }

        /// <summary>
        /// Runs one connect delegate and turns its outcome into a flag: true when it completes, or
        /// false after any exception is logged as a warning with the server name, for example "Can
        /// not connect to the trading server".
        /// </summary>
        private static async Task<bool> ConnectAsync(Func<Task> connect, string serverName)
        {
            try
            {
                await connect();
                return true;
            }
            catch (Exception ex)
            {
                _logger.Warn(ex, "Can not connect to the " + serverName);
                return false;
            }
        }

        [RegisterModule(typeof(Core.GeneratedAssemblyModule))]
        [RegisterModule(typeof(Core.Tools.Application.Instrumentation.Performance.Trackers.GeneratedAssemblyModule))]
        [RegisterModule(typeof(Connection.GeneratedAssemblyModule))]
        [RegisterModule(typeof(Domain.GeneratedAssemblyModule))]
        [RegisterModule(typeof(Infrastructure.GeneratedAssemblyModule))]
        [RegisterModule(typeof(Infrastructure.Persistence.GeneratedAssemblyModule))]
        [RegisterModule(typeof(Infrastructure.Server.Symbol.GeneratedAssemblyModule))]
        [RegisterModule(typeof(global::Mobile.ViewModels.GeneratedAssemblyModule))]
        [RegisterModule(typeof(GeneratedAssemblyModule))]
        internal sealed partial class MobileContainer
            : IContainer<IBuildConfiguration>,
              IContainer<IPersistenceService>,
              IContainer<IOAuthTokenStorage>,
              IContainer<CIdCommunicator>,
              IContainer<ServerCommunicator>,
              IContainer<CIdLoginService>,
              IContainer<ICIdMainConnectionStatusProvider>,
              IContainer<IPluginRepository>,
              IContainer<IUIThreadDispatcher>,
              IContainer<IAgreementConfirmationRepository>,
              IContainer<INavigationService>,
              IContainer<IDialogService>,
              IContainer<IEulaViewModel>,
              IContainer<IPluginButtonsControlViewModel>,
              IContainer<IChartAlertMessageService>,
              IContainer<IChartAlertMessageProvider>,
              IContainer<IMainThreadDispatcher>,
              IContainer<ISymbolRepository>,
              IContainer<ITrendbarRepository>,
              IContainer<IChartContext>,
              IContainer<Mobile.AlgoModel.Chart.IThreadSafeChartContext>,
              IContainer<Func<string, IChartSymbolProvider>>,
              IContainer<IChartFramePeriodSheetViewModelFactory>,
              IContainer<IUIThreadChartHangingRequestsWarningsViewModel>,
              IContainer<ILightThemeScheme2ChartColorProvider>,
              IContainer<IChartSettingsMediator>,
              IContainer<IRiskRewardRenderingModelFactory>,
              IContainer<IRiskRewardCreateRenderingModelService>,
              IContainer<IRiskRewardGetStepsForValidSizeService>,
              IContainer<IRiskRewardCoordinatesValidationService>,
              IContainer<IGetRiskRewardCoordinatesService>,
              IContainer<ITextRenderingModelFactory>,
              IContainer<IAccountsFromAllBrokersRepository>,
              IContainer<ICurrentTraderAccountProvider>,
              IContainer<IOrderRepository>,
              IContainer<Func<IOrder, IPanelContext, PendingOrderEntryPriceViewModel>>,
              IContainer<IProtectionAdditionDetector>,
              IContainer<ISpotQuoteSubscriptionPromiseManager>,
              IContainer<IMarkedDepthScheduledRefreshService>,
              IContainer<Core.Tools.Timers.PowerConsumingTimer.IPowerConsumingMainThreadTimerFactory>,
              IContainer<ICurrentAccountAccessRevokeMonitor>,
              IContainer<ISharingAccountsNotificationService>,
              IContainer<IMobileNotificationAggregator>,
              IContainer<IPopupNotificationService>,
              IContainer<ITimeService>,
              IContainer<IReadyMonitorProvider>,
              IContainer<IMainNewsInfoProvider>,
              IContainer<IMiriNexDeepLinkIBParametersDetector>,
              IContainer<IUtmParametersStorage>,
              IContainer<IBranchParametersListener>,
              IContainer<IFirebaseDynamicLinkParametersListener>,
              IContainer<IThirdPartyIBParametersStorage>,
              IContainer<IWebViewMessageTypeParser>,
              IContainer<ITradingAccountInfoRepository>,
              IContainer<IServerCommunicator>,
              IContainer<Func<ISymbolContext, long?, SymbolOverviewMainTabViewModel>>,
              IContainer<IChartRepository>,
              IContainer<IServerConnectionTimeMeasurementTracker>,
              IContainer<IServerAuthTimeMeasurementTracker>,
              IContainer<IInviteAppNamePersistenceService>,
              IContainer<IPluginsPersistenceService>,
              IContainer<IMiriNexIBParametersStorage>
        {
            // Instance fields are how StrongInject receives objects made outside the container.
            // Each field satisfies requests for its type, so the host's settings and services and
            // the two dispatchers are shared with every registered service.
            [Instance] private readonly ApplicationSettings _settings;
            [Instance] private readonly IAnalyticService _analyticService;
            [Instance] private readonly IBrowserService _browserService;
            [Instance] private readonly IDialogPresenter _dialogPresenter;
            [Instance] private readonly IMainThreadDispatcher _mainThreadDispatcher;
            [Instance] private readonly IUIThreadDispatcher _uiThreadDispatcher;

            // The RegisterModule attributes above merge the registrations of every listed module,
            // including the domain and Android modules. The IContainer list decides which types
            // Get can hand out, so any type the host needs through Get must be added to that list.
            public MobileContainer(ApplicationSettings settings, IAnalyticService analyticService,
                IBrowserService browserService, IDialogPresenter dialogPresenter,
                IMainThreadDispatcher mainThreadDispatcher, IUIThreadDispatcher uiThreadDispatcher)
            {
                _settings = settings;
                _analyticService = analyticService;
                _browserService = browserService;
                _dialogPresenter = dialogPresenter;
                _mainThreadDispatcher = mainThreadDispatcher;
                _uiThreadDispatcher = uiThreadDispatcher;
            }
        }
    }
}
