/*
 * Keeps a chart panel's vertical scale fitted to the data in view as the view scrolls. The
 * constructor subscribes to the chart context's fling and viewport events and fits the panel once
 * straight away. While a fling runs, each viewport change animates the Y transformation over the
 * fling's remaining time. When the fling ends, the animation stops and the panel fits again
 * without animation if the X position moved. Dispose detaches the handlers the constructor
 * attached.
 */
using System;
using Mobile.Domain.TestInstrumentation;
using Mobile.ViewModels.Chart.Animations;
using Mobile.ViewModels.Chart.Context;
using Mobile.ViewModels.Chart.Context.ViewPort;
using Mobile.ViewModels.Chart.Extensions;
using Mobile.ViewModels.Chart.Panels;
using Core.Tools.Performance;

namespace Mobile.ViewModels.Chart.Controllers
{
    public class AutoScaleController : MemoryTrackingObject, IDisposable
    {
        private readonly IChartContext _chartContext;
        private readonly FlingEffect _flingEffect;
        private readonly IPanelViewModel _panelViewModel;
        private readonly IViewPort _viewPort;
        private readonly YTransformationAnimation _yTransformationAnimation;
        /// <summary>
        /// Set by OnFlingStarted and cleared by OnFlingFinished; it makes viewport changes animate
        /// the scale instead of leaving it.
        /// </summary>
        private bool _flingIsInProgress;
        private DateTime _flingStartedTime;
        private int _flingTimeMilliseconds;
        /// <summary>
        /// Compared with the X position when the fling finishes, to skip refitting a fling that did
        /// not move the view.
        /// </summary>
        private ChartXCoordinate _xCoordinateBeforeFling;

        public AutoScaleController(IPanelViewModel panelViewModel)
        {
            _panelViewModel = panelViewModel;
            _chartContext = _panelViewModel.ChartContext;
            _viewPort = _chartContext.ViewPort;
            _flingEffect = _chartContext.FlingEffect;

            _flingEffect.FlingStarted += OnFlingStarted;
            _flingEffect.FlingFinished += OnFlingFinished;
            // These handlers keep this instance subscribed to context objects until Dispose
            // removes them.
            _viewPort.Changed += OnViewPortChanged;

            _yTransformationAnimation = new YTransformationAnimation(_panelViewModel);

            AutoScale();
        }

        ~AutoScaleController()
        {
            // TearDown in Dispose instead of destructor
        }

        private void OnFlingStarted(int flingTimeMilliseconds)
        {
            Log("OnFlingStarted");

            _flingIsInProgress = true;
            _xCoordinateBeforeFling = _chartContext.ViewPort.XCoordinate;
            _flingTimeMilliseconds = flingTimeMilliseconds;
            _flingStartedTime = DateTime.UtcNow;

            // The animation is first aimed at the fit for the current view and lasts the whole
            // fling.
            AutoScaleWithAnimation(flingTimeMilliseconds);
        }

        private void OnFlingFinished()
        {
            using (SystemTrace.Measure())
            {
                Log("OnFinished");

                // A finish with no recorded start is ignored, so a second finish event does
                // nothing.
                if (!_flingIsInProgress)
                {
                    return;
                }

                _flingIsInProgress = false;
                // The animation stops before the instant fit, so a later animation frame cannot
                // overwrite the final scale.
                _yTransformationAnimation.StopAnimation();

                var zoomParameters = _chartContext.ZoomParameters;
                if (_viewPort.XCoordinate.GetPixelDistance(_xCoordinateBeforeFling, zoomParameters) > 0)
                {
                    AutoScale();
                }
            }
        }

        private void OnViewPortChanged()
        {
            using (SystemTrace.Measure())
            {
                // && binds tighter than ||, so this is true for our own fling, or in
                // AutoForAllPanels mode while a different panel scrolls.
                if (_flingIsInProgress ||
                    _panelViewModel.ScaleMode == ScaleMode.AutoForAllPanels && IsAnotherPanelScrolling())
                {
                    // If any panel scrolls by animation, all panels should be scaled with the same animation
                    int scaleAnimationTime = _flingTimeMilliseconds - (int)(DateTime.UtcNow - _flingStartedTime).TotalMilliseconds;
                    // The duration is what remains of the fling; for a 500 ms fling started 200 ms
                    // ago, the animation runs for 300 ms. Each viewport change aims the animation
                    // at a new target.
                    AutoScaleWithAnimation(scaleAnimationTime);
                }
            }

            if (_panelViewModel.ScaleMode == ScaleMode.FreeMovement)
            {
                // In Free movement mode DataRange will not be updated after scroll, therefore it should be cleared
                // to avoid locked auto scroll in Original mode after FreeMovement.
                if (_viewPort.DefaultStartIndex != _viewPort.XCoordinate.Index)
                {
                    _chartContext.ChartJsonContext.ChartDateRange = null;
                }
            }
        }

        private bool IsAnotherPanelScrolling()
        {
            var scrollState = _chartContext.ScrollState;

            // False when no panel is scrolling or when the scrolling panel is this one.
            return scrollState.ScrollingPanelContext != null &&
                   scrollState.ScrollingPanelContext != _panelViewModel.PanelContext;
        }

        private IYTransformation GetYTransformation()
        {
            return _panelViewModel.GetYTransformationForScaleToFit();
        }

        private void AutoScaleWithAnimation(int animationTimeMilliseconds)
        {
            using (SystemTrace.Measure())
            {
                var yTransformation = GetYTransformation();

                // A null transformation means there is nothing to fit, so the current scale is
                // left as it is.
                if (yTransformation == null)
                {
                    return;
                }

                _yTransformationAnimation.AnimateTo(yTransformation, animationTimeMilliseconds);
            }
        }

        private void AutoScale()
        {
            Log("AutoScale");
            _panelViewModel.ScaleToFit();
        }

        private void Log(string message)
        {
            _panelViewModel.GetPrefixForLogs();
        }

        public void Dispose()
        {
            // Removes the same three handlers the constructor attached.
            _flingEffect.FlingStarted -= OnFlingStarted;
            _flingEffect.FlingFinished -= OnFlingFinished;
            _viewPort.Changed -= OnViewPortChanged;
        }
    }
}
