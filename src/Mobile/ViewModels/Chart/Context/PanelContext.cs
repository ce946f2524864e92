/*
 * Holds the state of one chart panel: its id, the owning chart context, its scale precision and
 * price formatting services, and the current vertical price transformation. Setting the
 * transformation tells registered listeners through an event created for the user-interface thread
 * kind, but only when its pixel price or top price differs.
 */
using Mobile.Domain.Application.Events;
using Mobile.ViewModels.Chart.Panels.ScalePrecision;
using Mobile.ViewModels.Chart.Services;
using Core.Tools.Threading;
using Core.Tools.Performance;
using Mobile.Domain.TestInstrumentation;

namespace Mobile.ViewModels.Chart.Context
{
    public class PanelContext : MemoryTrackingObject, IPanelContext
    {
        private readonly Event<IPriceTransformationChangedListener> _priceTransformationChangedEvent;
        /// <summary>
        /// Starts from the default transformation, so the first set is compared against it.
        /// </summary>
        private IYTransformation _yTransformation = Chart.YTransformation.Default();

        public PanelContext(string panelId, IChartContext chartContext,
            IScalePrecisionValueSource scalePrecisionValueSource, PriceFormattingService priceFormattingService)
        {
            PanelId = panelId;
            ChartContext = chartContext;
            ScalePrecisionValueSource = scalePrecisionValueSource;
            PriceFormattingService = priceFormattingService;
            _priceTransformationChangedEvent = new Event<IPriceTransformationChangedListener>(ThreadKind.UserInterface, true);
        }

        public string PanelId { get; }

        public IChartContext ChartContext { get; }

        public IScalePrecisionValueSource ScalePrecisionValueSource { get; }

        public IPriceFormattingService PriceFormattingService { get; }

        public IYTransformation YTransformation
        {
            get => _yTransformation;
            set
            {
                using (SystemTrace.Measure())
                {
                    // Only PixelPrice and PriceOnTop are compared, so a new instance with the same
                    // pair is dropped: the old object stays and no event is raised.
                    if (value.PixelPrice == _yTransformation.PixelPrice && value.PriceOnTop == _yTransformation.PriceOnTop)
                    {
                        return;
                    }
                    // The new value is stored before raising, so listeners that read
                    // YTransformation see it.
                    _yTransformation = value;

                    RaiseYTransformationChanged();
                }
            }
        }

        public IEvent<IPriceTransformationChangedListener> PriceTransformationChangedEvent => _priceTransformationChangedEvent;

        private void RaiseYTransformationChanged()
        {
            using (SystemTrace.Measure())
            {
                // Listeners get no arguments and must read YTransformation back from this context.
                _priceTransformationChangedEvent.ForEachListener(l => l.OnYTransformationChanged());
            }
        }
    }
}
